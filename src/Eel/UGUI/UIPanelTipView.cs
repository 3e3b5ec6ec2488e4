/*
 * Resolves a tip panel's root Image, its Image child and that child's tip Text so that callers can
 * fill them in; no buttons exist, so AddEvent registers nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI {
public class UIPanelTipView : UIViewBase
{
     [SerializeField] public Image image;
        [SerializeField] public Image image_image;
        [SerializeField] public Text image_tip_text;
        

    private void Awake() {
        InitUI();
        AddEvent();
    }

    private void InitUI() {
        if (image == null) {
            image = transform.GetComponent<Image>();
        }
        if (image_image == null) {
            image_image = UIUtils.Find<Image>(transform, @"Image");
        }
        if (image_tip_text == null) {
            // The path is nested, so tip is searched for under the Image child and not under the
            // root.
            image_tip_text = UIUtils.Find<Text>(transform, @"Image/tip");
        }
    }

    private void AddEvent() {
    }
}

}
