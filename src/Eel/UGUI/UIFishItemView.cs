/*
 * Collects references to a list item's root Image and Button and its Icon, SanGuang, Name and
 * redPos children, then passes clicks on the root button on to a callback that the caller
 * supplies. Awake resolves the references first and registers the click second, because the click
 * trigger attaches to the button found in the first step.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI {
public class UIFishItemView : UIViewBase
{
     [SerializeField] public Image image;
        [SerializeField] public Button button;
        [SerializeField] public UIFishItemView uifishitemview;
        [SerializeField] public Image icon_image;
        [SerializeField] public Image sanguang_image;
        [SerializeField] public Text name_text;
        [SerializeField] public Image redpos_image;
        
    /// <summary>
    /// Set by the owning code. As a plain delegate field, assigning it with = replaces any earlier
    /// handler, and a click with nothing assigned does nothing.
    /// </summary>
    public Action<GameObject> ClickedCallback;
		
    private void Awake() {
        InitUI();
        AddEvent();
    }

    private void InitUI() {
        if (image == null) {
            image = transform.GetComponent<Image>();
        }
        if (button == null) {
            button = transform.GetComponent<Button>();
        }
        // GetComponent searches this GameObject, so it returns a UIFishItemView there, which can
        // be this same instance.
        if (uifishitemview == null) {
            uifishitemview = transform.GetComponent<UIFishItemView>();
        }
        if (icon_image == null) {
            icon_image = UIUtils.Find<Image>(transform, @"Icon");
        }
        if (sanguang_image == null) {
            sanguang_image = UIUtils.Find<Image>(transform, @"SanGuang");
        }
        if (name_text == null) {
            name_text = UIUtils.Find<Text>(transform, @"Name");
        }
        if (redpos_image == null) {
            redpos_image = UIUtils.Find<Image>(transform, @"redPos");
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
