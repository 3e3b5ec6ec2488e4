/*
 * Binds a result screen's widgets to fields and gives each of four buttons a public callback. The
 * widgets are the close, sell and image buttons, a value slider with its icon button, texts,
 * shadows, animators and a layout group. Awake first runs InitUI, which fills each field left
 * empty in the Inspector by searching a slash-separated path below this transform. It then runs
 * AddEvent, which attaches a click trigger to each button's GameObject. The private handlers only
 * pass the clicked GameObject on to the matching callback, so whoever assigns those callbacks
 * decides what a click does. Several fields share one path and differ only in component type.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI {
public class UIResultUIView : UIViewBase
{
     [SerializeField] public UIResultUIView uiresultuiview;
        /// <summary>
        /// Most field names follow the lookup path in lowercase, with segments joined by
        /// underscores and the component type appended. For example, bg_sellbutton_text_shadow is
        /// the Shadow on Bg/SellButton/Text.
        /// </summary>
        [SerializeField] public RawImage back_rawimage;
        [SerializeField] public Image bg_image;
        [SerializeField] public Image bg_bg_image;
        [SerializeField] public Text bg_bg_text_text;
        [SerializeField] public Shadow bg_bg_text_shadow;
        [SerializeField] public Image bg_bg_image_image;
        [SerializeField] public Image bg_bg_image1_image;
        [SerializeField] public Image bg_bg_closebutton_image;
        [SerializeField] public Button bg_bg_closebutton_button;
        [SerializeField] public Animator bg_bg_closebutton_animator;
        [SerializeField] public Image bg_image_image;
        [SerializeField] public Animator bg_image_animator;
        [SerializeField] public RawImage bg_rawimage_rawimage;
        [SerializeField] public Image bg_s_image;
        [SerializeField] public Animator bg_s_animator;
        [SerializeField] public Image bg_s_bg_light003_image;
        [SerializeField] public Image bg_s_bg_light002_image;
        [SerializeField] public Image bg_s_light_image;
        [SerializeField] public Image bg_sellbutton_image;
        [SerializeField] public Button bg_sellbutton_button;
        [SerializeField] public Animator bg_sellbutton_animator;
        [SerializeField] public Text bg_sellbutton_text_text;
        [SerializeField] public ContentSizeFitter bg_sellbutton_text_contentsizefitter;
        [SerializeField] public Shadow bg_sellbutton_text_shadow;
        [SerializeField] public Image bg_sellbutton_mask_image;
        [SerializeField] public Animator bg_sellbutton_mask_animator;
        [SerializeField] public Text bg_desc_text;
        /// <summary>
        /// Its numeric suffix is the only thing that separates this name from bg_image_image; the
        /// lookup below uses the same Bg/Image path and Image type.
        /// </summary>
        [SerializeField] public Image bg_image_image29;
        [SerializeField] public HorizontalLayoutGroup bg_image_horizontallayoutgroup;
        [SerializeField] public Button bg_image_button_button;
        [SerializeField] public Image bg_image_button_image_image;
        [SerializeField] public Image bg_image_button_image1_image;
        [SerializeField] public Image bg_image_button_imageloading_image;
        /// <summary>
        /// As with image29, the suffix separates this name from bg_image_button_image_image, and
        /// its lookup uses the identical Bg/Image/Button/Image path and type.
        /// </summary>
        [SerializeField] public Image bg_image_button_image_image35;
        [SerializeField] public Text bg_image_button_image_text_text;
        [SerializeField] public Image bg_image_icon_image;
        [SerializeField] public Text bg_image_price_text;
        [SerializeField] public Shadow bg_image_price_shadow;
        [SerializeField] public Image bg_new_image;
        [SerializeField] public Image value_image;
        [SerializeField] public Slider value_slider_slider;
        [SerializeField] public Image value_slider_background_image;
        [SerializeField] public Image value_slider_fillarea_fill_image;
        [SerializeField] public Image value_slider_handleslidearea_handle_image;
        [SerializeField] public Text value_value_text;
        [SerializeField] public Image value_image_image;
        [SerializeField] public Image value_icon_image;
        [SerializeField] public Button value_icon_button;
        [SerializeField] public Animator value_icon_animator;
        
    /// <summary>
    /// The four callbacks are plain delegate fields that the owner sets. Each one receives the
    /// GameObject its handler is given, and assigning with = replaces any earlier handler.
    /// </summary>
    public Action<GameObject> bgBgClosebuttonClickedCallback;
    public Action<GameObject> bgSellbuttonClickedCallback;
    public Action<GameObject> bgImageButtonClickedCallback;
    public Action<GameObject> valueIconClickedCallback;
		
    private void Awake() {
        // InitUI has to finish before AddEvent, because AddEvent reads the GameObject of four
        // buttons that InitUI may be the one to find.
        InitUI();
        AddEvent();
    }

    private void InitUI() {
        if (uiresultuiview == null) {
            // GetComponent searches this GameObject and no child path, so it yields a
            // UIResultUIView there, which can be this instance.
            uiresultuiview = transform.GetComponent<UIResultUIView>();
        }
        if (back_rawimage == null) {
            // Back is a direct child of the root, alongside Bg and value.
            back_rawimage = UIUtils.Find<RawImage>(transform, @"Back");
        }
        if (bg_image == null) {
            bg_image = UIUtils.Find<Image>(transform, @"Bg");
        }
        if (bg_bg_image == null) {
            // Bg/Bg is a second node named Bg, nested inside the top-level Bg; it is not the
            // top-level node itself.
            bg_bg_image = UIUtils.Find<Image>(transform, @"Bg/Bg");
        }
        if (bg_bg_text_text == null) {
            bg_bg_text_text = UIUtils.Find<Text>(transform, @"Bg/Bg/Text");
        }
        if (bg_bg_text_shadow == null) {
            // Text and Shadow are both searched on Bg/Bg/Text, and each Find asks for a different
            // component type on that one node.
            bg_bg_text_shadow = UIUtils.Find<Shadow>(transform, @"Bg/Bg/Text");
        }
        if (bg_bg_image_image == null) {
            bg_bg_image_image = UIUtils.Find<Image>(transform, @"Bg/Bg/Image");
        }
        if (bg_bg_image1_image == null) {
            // The path string contains the space and parentheses of the child's name, Image (1).
            bg_bg_image1_image = UIUtils.Find<Image>(transform, @"Bg/Bg/Image (1)");
        }
        if (bg_bg_closebutton_image == null) {
            bg_bg_closebutton_image = UIUtils.Find<Image>(transform, @"Bg/Bg/CloseButton");
        }
        if (bg_bg_closebutton_button == null) {
            // Image, Button and Animator are all searched on Bg/Bg/CloseButton, and AddEvent uses
            // only the Button.
            bg_bg_closebutton_button = UIUtils.Find<Button>(transform, @"Bg/Bg/CloseButton");
        }
        if (bg_bg_closebutton_animator == null) {
            bg_bg_closebutton_animator = UIUtils.Find<Animator>(transform, @"Bg/Bg/CloseButton");
        }
        if (bg_image_image == null) {
            bg_image_image = UIUtils.Find<Image>(transform, @"Bg/Image");
        }
        if (bg_image_animator == null) {
            // Bg/Image is searched for an Image, an Animator and a HorizontalLayoutGroup, and it
            // is also the parent of Button, Icon and Price.
            bg_image_animator = UIUtils.Find<Animator>(transform, @"Bg/Image");
        }
        if (bg_rawimage_rawimage == null) {
            bg_rawimage_rawimage = UIUtils.Find<RawImage>(transform, @"Bg/RawImage");
        }
        if (bg_s_image == null) {
            bg_s_image = UIUtils.Find<Image>(transform, @"Bg/s");
        }
        if (bg_s_animator == null) {
            // Bg/s carries an Animator and holds the bg_light003, bg_light002 and light images
            // below.
            bg_s_animator = UIUtils.Find<Animator>(transform, @"Bg/s");
        }
        if (bg_s_bg_light003_image == null) {
            bg_s_bg_light003_image = UIUtils.Find<Image>(transform, @"Bg/s/bg_light003");
        }
        if (bg_s_bg_light002_image == null) {
            bg_s_bg_light002_image = UIUtils.Find<Image>(transform, @"Bg/s/bg_light002");
        }
        if (bg_s_light_image == null) {
            bg_s_light_image = UIUtils.Find<Image>(transform, @"Bg/s/light");
        }
        if (bg_sellbutton_image == null) {
            bg_sellbutton_image = UIUtils.Find<Image>(transform, @"Bg/SellButton");
        }
        if (bg_sellbutton_button == null) {
            // AddEvent needs this Button for the sell callback. The button's Text child is
            // searched three times, once each for Text, ContentSizeFitter and Shadow.
            bg_sellbutton_button = UIUtils.Find<Button>(transform, @"Bg/SellButton");
        }
        if (bg_sellbutton_animator == null) {
            bg_sellbutton_animator = UIUtils.Find<Animator>(transform, @"Bg/SellButton");
        }
        if (bg_sellbutton_text_text == null) {
            bg_sellbutton_text_text = UIUtils.Find<Text>(transform, @"Bg/SellButton/Text");
        }
        if (bg_sellbutton_text_contentsizefitter == null) {
            bg_sellbutton_text_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, @"Bg/SellButton/Text");
        }
        if (bg_sellbutton_text_shadow == null) {
            bg_sellbutton_text_shadow = UIUtils.Find<Shadow>(transform, @"Bg/SellButton/Text");
        }
        if (bg_sellbutton_mask_image == null) {
            bg_sellbutton_mask_image = UIUtils.Find<Image>(transform, @"Bg/SellButton/Mask");
        }
        if (bg_sellbutton_mask_animator == null) {
            // The Mask child of SellButton has its own Image and Animator.
            bg_sellbutton_mask_animator = UIUtils.Find<Animator>(transform, @"Bg/SellButton/Mask");
        }
        if (bg_desc_text == null) {
            bg_desc_text = UIUtils.Find<Text>(transform, @"Bg/Desc");
        }
        if (bg_image_image29 == null) {
            bg_image_image29 = UIUtils.Find<Image>(transform, @"Bg/Image");
        }
        if (bg_image_horizontallayoutgroup == null) {
            // The HorizontalLayoutGroup on Bg/Image arranges that node's children, such as Button,
            // Icon and Price, side by side.
            bg_image_horizontallayoutgroup = UIUtils.Find<HorizontalLayoutGroup>(transform, @"Bg/Image");
        }
        if (bg_image_button_button == null) {
            // Bg/Image/Button is the third clickable element; below it are two images, an
            // ImageLoading image and an Image holding a Text.
            bg_image_button_button = UIUtils.Find<Button>(transform, @"Bg/Image/Button");
        }
        if (bg_image_button_image_image == null) {
            bg_image_button_image_image = UIUtils.Find<Image>(transform, @"Bg/Image/Button/Image");
        }
        if (bg_image_button_image1_image == null) {
            bg_image_button_image1_image = UIUtils.Find<Image>(transform, @"Bg/Image/Button/Image (1)");
        }
        if (bg_image_button_imageloading_image == null) {
            bg_image_button_imageloading_image = UIUtils.Find<Image>(transform, @"Bg/Image/Button/ImageLoading");
        }
        if (bg_image_button_image_image35 == null) {
            // Same path and type as bg_image_button_image_image.
            bg_image_button_image_image35 = UIUtils.Find<Image>(transform, @"Bg/Image/Button/Image");
        }
        if (bg_image_button_image_text_text == null) {
            // The Text lies one level deeper, under Button/Image.
            bg_image_button_image_text_text = UIUtils.Find<Text>(transform, @"Bg/Image/Button/Image/Text");
        }
        if (bg_image_icon_image == null) {
            bg_image_icon_image = UIUtils.Find<Image>(transform, @"Bg/Image/Icon");
        }
        if (bg_image_price_text == null) {
            bg_image_price_text = UIUtils.Find<Text>(transform, @"Bg/Image/Price");
        }
        if (bg_image_price_shadow == null) {
            bg_image_price_shadow = UIUtils.Find<Shadow>(transform, @"Bg/Image/Price");
        }
        if (bg_new_image == null) {
            bg_new_image = UIUtils.Find<Image>(transform, @"Bg/new");
        }
        if (value_image == null) {
            // value is a top-level child beside Back and Bg, and it holds the slider, the Value
            // text, an Image and the Icon button.
            value_image = UIUtils.Find<Image>(transform, @"value");
        }
        if (value_slider_slider == null) {
            value_slider_slider = UIUtils.Find<Slider>(transform, @"value/Slider");
        }
        if (value_slider_background_image == null) {
            value_slider_background_image = UIUtils.Find<Image>(transform, @"value/Slider/Background");
        }
        if (value_slider_fillarea_fill_image == null) {
            // Fill Area and Handle Slide Area contain spaces, matching the child names that Unity
            // gives a default Slider.
            value_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, @"value/Slider/Fill Area/Fill");
        }
        if (value_slider_handleslidearea_handle_image == null) {
            value_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, @"value/Slider/Handle Slide Area/Handle");
        }
        if (value_value_text == null) {
            value_value_text = UIUtils.Find<Text>(transform, @"value/Value");
        }
        if (value_image_image == null) {
            value_image_image = UIUtils.Find<Image>(transform, @"value/Image");
        }
        if (value_icon_image == null) {
            value_icon_image = UIUtils.Find<Image>(transform, @"value/Icon");
        }
        if (value_icon_button == null) {
            // value/Icon is the fourth clickable element, and it also carries an Animator.
            value_icon_button = UIUtils.Find<Button>(transform, @"value/Icon");
        }
        if (value_icon_animator == null) {
            value_icon_animator = UIUtils.Find<Animator>(transform, @"value/Icon");
        }
    }

    private void AddEvent() {
        // All four buttons must be resolved by now, by the Inspector or by InitUI. The order of
        // these calls only sets the order in which the triggers are registered.
        UIInterfaceScript.AddClickEventTrigger(bg_bg_closebutton_button.gameObject, OnBgBgClosebuttonClicked);
        UIInterfaceScript.AddClickEventTrigger(bg_sellbutton_button.gameObject, OnBgSellbuttonClicked);
        UIInterfaceScript.AddClickEventTrigger(bg_image_button_button.gameObject, OnBgImageButtonClicked);
        UIInterfaceScript.AddClickEventTrigger(value_icon_button.gameObject, OnValueIconClicked);
    }

    private void OnBgBgClosebuttonClicked(GameObject go) {
        // When no callback is assigned, the null-conditional call leaves the click with no effect;
        // the same holds for the three handlers below.
        bgBgClosebuttonClickedCallback?.Invoke(go);
    }
    private void OnBgSellbuttonClicked(GameObject go) {
        bgSellbuttonClickedCallback?.Invoke(go);
    }
    private void OnBgImageButtonClicked(GameObject go) {
        bgImageButtonClickedCallback?.Invoke(go);
    }
    private void OnValueIconClicked(GameObject go) {
        valueIconClickedCallback?.Invoke(go);
    }
}

}
