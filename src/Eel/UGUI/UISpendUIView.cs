/*
 * Binds a spend dialog's background, its Text, a close button and a spend button (with Text, Num,
 * Icon and IconPlay children) to fields, and passes clicks on the two buttons on to public
 * callbacks. Awake fills unset fields by searching child paths, or for image the root's own Image,
 * then registers click triggers on both buttons, so the buttons must be found first. Nothing in
 * the class writes text or sprites into these widgets.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI {
public class UISpendUIView : UIViewBase
{
     /// <summary>
     /// Field names mirror the lookup path. For example, bg_spendbutton_num_text is the Text on
     /// Bg/SpendButton/Num.
     /// </summary>
     [SerializeField] public Image bg_image;
        [SerializeField] public Text bg_text_text;
        [SerializeField] public Image bg_closebutton_image;
        [SerializeField] public Button bg_closebutton_button;
        [SerializeField] public Text bg_closebutton_text_text;
        [SerializeField] public Image bg_closebutton_image_image;
        [SerializeField] public Image bg_spendbutton_image;
        [SerializeField] public Button bg_spendbutton_button;
        [SerializeField] public Text bg_spendbutton_text_text;
        [SerializeField] public Text bg_spendbutton_num_text;
        [SerializeField] public Image bg_spendbutton_icon_image;
        [SerializeField] public Image bg_spendbutton_iconplay_image;
        /// <summary>
        /// Unlike the other fields, image is the Image on this GameObject itself and not on a
        /// child.
        /// </summary>
        [SerializeField] public Image image;
        
    /// <summary>
    /// Plain delegate fields that the owner sets; assigning with = replaces any earlier handler.
    /// </summary>
    public Action<GameObject> bgClosebuttonClickedCallback;
    public Action<GameObject> bgSpendbuttonClickedCallback;
		
    private void Awake() {
        InitUI();
        AddEvent();
    }

    private void InitUI() {
        if (bg_image == null) {
            bg_image = UIUtils.Find<Image>(transform, @"Bg");
        }
        if (bg_text_text == null) {
            bg_text_text = UIUtils.Find<Text>(transform, @"Bg/Text");
        }
        if (bg_closebutton_image == null) {
            bg_closebutton_image = UIUtils.Find<Image>(transform, @"Bg/CloseButton");
        }
        if (bg_closebutton_button == null) {
            bg_closebutton_button = UIUtils.Find<Button>(transform, @"Bg/CloseButton");
        }
        if (bg_closebutton_text_text == null) {
            bg_closebutton_text_text = UIUtils.Find<Text>(transform, @"Bg/CloseButton/Text");
        }
        if (bg_closebutton_image_image == null) {
            bg_closebutton_image_image = UIUtils.Find<Image>(transform, @"Bg/CloseButton/Image");
        }
        if (bg_spendbutton_image == null) {
            bg_spendbutton_image = UIUtils.Find<Image>(transform, @"Bg/SpendButton");
        }
        if (bg_spendbutton_button == null) {
            // Button, Image and the Text, Num, Icon and IconPlay children sit at or under
            // Bg/SpendButton, and AddEvent needs this Button.
            bg_spendbutton_button = UIUtils.Find<Button>(transform, @"Bg/SpendButton");
        }
        if (bg_spendbutton_text_text == null) {
            bg_spendbutton_text_text = UIUtils.Find<Text>(transform, @"Bg/SpendButton/Text");
        }
        if (bg_spendbutton_num_text == null) {
            bg_spendbutton_num_text = UIUtils.Find<Text>(transform, @"Bg/SpendButton/Num");
        }
        if (bg_spendbutton_icon_image == null) {
            bg_spendbutton_icon_image = UIUtils.Find<Image>(transform, @"Bg/SpendButton/Icon");
        }
        if (bg_spendbutton_iconplay_image == null) {
            bg_spendbutton_iconplay_image = UIUtils.Find<Image>(transform, @"Bg/SpendButton/IconPlay");
        }
        if (image == null) {
            // Uses GetComponent on this GameObject and no path lookup. It runs last, and no other
            // step in InitUI depends on it.
            image = transform.GetComponent<Image>();
        }
    }

    private void AddEvent() {
        // Both buttons must be non-null here, because their GameObject is read to attach each
        // trigger.
        UIInterfaceScript.AddClickEventTrigger(bg_closebutton_button.gameObject, OnBgClosebuttonClicked);
        UIInterfaceScript.AddClickEventTrigger(bg_spendbutton_button.gameObject, OnBgSpendbuttonClicked);
    }

    private void OnBgClosebuttonClicked(GameObject go) {
        // With no callback assigned, the null-conditional call ignores the click; the spend
        // handler below behaves the same way.
        bgClosebuttonClickedCallback?.Invoke(go);
    }
    private void OnBgSpendbuttonClicked(GameObject go) {
        bgSpendbuttonClickedCallback?.Invoke(go);
    }
}

}
