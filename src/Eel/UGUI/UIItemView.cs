/*
 * Collects references to an item cell's parts (the root Image and Button, and the Icon, Select,
 * wenhao and Lock children) and passes clicks on the root button on to ClickedCallback. Awake must
 * run InitUI before AddEvent, because the click trigger attaches to the button's GameObject.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI {
public class UIItemView : UIViewBase
{
     [SerializeField] public Image image;
        [SerializeField] public Button button;
        [SerializeField] public UIItemView uiitemview;
        [SerializeField] public Image icon_image;
        [SerializeField] public Image select_image;
        [SerializeField] public Image wenhao_image;
        [SerializeField] public Image lock_image;
        [SerializeField] public UIItemView lock_uiitemview;
        
    public Action<GameObject> ClickedCallback;
		
    private void Awake() {
        InitUI();
        AddEvent();
    }

    private void InitUI() {
        // Each lookup runs only when the Inspector left the field empty, so serialized references
        // take precedence over lookups. Unity's == null check also counts destroyed objects as
        // null.
        if (image == null) {
            image = transform.GetComponent<Image>();
        }
        if (button == null) {
            button = transform.GetComponent<Button>();
        }
        if (uiitemview == null) {
            uiitemview = transform.GetComponent<UIItemView>();
        }
        if (icon_image == null) {
            icon_image = UIUtils.Find<Image>(transform, @"Icon");
        }
        if (select_image == null) {
            select_image = UIUtils.Find<Image>(transform, @"Select");
        }
        if (wenhao_image == null) {
            wenhao_image = UIUtils.Find<Image>(transform, @"wenhao");
        }
        if (lock_image == null) {
            lock_image = UIUtils.Find<Image>(transform, @"Lock");
        }
        if (lock_uiitemview == null) {
            // Searches the same Lock child that lock_image comes from, this time for a UIItemView.
            // Being a UIItemView itself, that nested view resolves its own Icon, Select and other
            // children relative to Lock.
            lock_uiitemview = UIUtils.Find<UIItemView>(transform, @"Lock");
        }
    }

    private void AddEvent() {
        UIInterfaceScript.AddClickEventTrigger(button.gameObject, OnClicked);
    }

    private void OnClicked(GameObject go) {
        ClickedCallback?.Invoke(go);
    }
}

}
