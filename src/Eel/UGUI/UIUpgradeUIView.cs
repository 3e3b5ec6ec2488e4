/*
 * Binds a Unity UI panel to typed component references and turns its button clicks into public
 * callbacks. Each serialized field holds one component. When Awake runs, InitUI fills any field
 * that is still null by calling UIUtils.Find with this transform and a slash-separated path.
 * AddEvent then registers a click trigger on the GameObject of every Button field, and each
 * trigger routes to a private On...Clicked method that forwards the GameObject it receives to the
 * matching public Action<GameObject>, if one is set. The hierarchy has a close button, three
 * selector buttons under Btns, and three sections under Content named Gan, Xian and Er, of which
 * Gan carries extra blocks and buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Eel.UGUI
{
    /// <summary>
    /// Holds only references and click forwarding: it sets no text, slider value, sprite or
    /// visibility itself, so any display update is left to other code using the public fields.
    /// Field names follow the hierarchy path: lowercased, slashes turned into underscores, spaces
    /// and parentheses dropped, and the component type appended. For example, an Image at
    /// Content/Gan/xiaohao/s/Slider (1)/Fill Area/Fill gives
    /// content_gan_xiaohao_s_slider1_fillarea_fill_image. The lookup paths in InitUI are literal
    /// strings, so renaming or moving a GameObject means editing the matching path or setting the
    /// reference in the inspector.
    /// </summary>
    public class UIUpgradeUIView : UIViewBase
    {
        #region 引擎自动生成代码


        /// <summary>
        /// Typed as this class itself. InitUI fills it from GetComponent on this transform, which
        /// returns the first UIUpgradeUIView on the same GameObject; with a single such component,
        /// that is this instance.
        /// </summary>
        [SerializeField]
        public UIUpgradeUIView uiupgradeuiview;

        /// <summary>
        /// Image at the path Back. No input is attached to it, so it only gets the same
        /// fill-if-null treatment as every other field.
        /// </summary>
        [SerializeField]
        public Image back_image;

        /// <summary>
        /// The CloseButton object supplies three fields: this Image, the Button below and an
        /// Animator, all looked up on the same path. They describe one GameObject when InitUI
        /// supplies all three, but the inspector can point them at different objects.
        /// </summary>
        [SerializeField]
        public Image closebutton_image;
    
        /// <summary>
        /// Its GameObject receives the click trigger that routes to closebuttonClickedCallback.
        /// AddEvent reads .gameObject on it, so it must be non-null once InitUI has run.
        /// </summary>
        [SerializeField]
        public Button closebutton_button;
    
        [SerializeField]
        public Animator closebutton_animator;
    

        /// <summary>
        /// Horizontal layout group on Btns, the parent of the three selector buttons Gan, Xian and
        /// Er. Spacing or child order set on it moves the selectors without touching any lookup
        /// path.
        /// </summary>
        [SerializeField]
        public HorizontalLayoutGroup btns_horizontallayoutgroup;
    
        /// <summary>
        /// Selector Gan: the Image and the Button share the path Btns/Gan, with a Text label and a
        /// further Image as children. The Button is wired to btnsGanClickedCallback. This class
        /// does not switch sections on click, so showing the Content/Gan block is up to whoever
        /// handles the callback.
        /// </summary>
        [SerializeField]
        public Image btns_gan_image;
    
        [SerializeField]
        public Button btns_gan_button;
    
        [SerializeField]
        public Text btns_gan_text_text;
    
        [SerializeField]
        public Image btns_gan_image_image;
    
        /// <summary>
        /// Selector Xian has the same four-field shape as Gan, at Btns/Xian, and is wired to
        /// btnsXianClickedCallback.
        /// </summary>
        [SerializeField]
        public Image btns_xian_image;
    
        [SerializeField]
        public Button btns_xian_button;
    
        [SerializeField]
        public Text btns_xian_text_text;
    
        [SerializeField]
        public Image btns_xian_image_image;
    
        /// <summary>
        /// Selector Er has the same shape again, at Btns/Er, and is wired to btnsErClickedCallback.
        /// Adding a fourth selector needs a field per component, a lookup line in InitUI, a trigger
        /// in AddEvent, a handler and a callback field.
        /// </summary>
        [SerializeField]
        public Image btns_er_image;
    
        [SerializeField]
        public Button btns_er_button;
    
        [SerializeField]
        public Text btns_er_text_text;
    
        [SerializeField]
        public Image btns_er_image_image;
    

        /// <summary>
        /// Root Image of the Gan section at Content/Gan. Unlike Xian and Er, this section also has
        /// a naijiu slider block, a ResetButton and an AdRepairButton, so code shared across the
        /// three sections cannot expect those fields for the other two.
        /// </summary>
        [SerializeField]
        public Image content_gan_image;
    
        /// <summary>
        /// Name label with a ContentSizeFitter on the same object, so the label's rect can track
        /// its text size. lv is a separate Text under it and is set independently.
        /// </summary>
        [SerializeField]
        public Text content_gan_name_text;
    
        [SerializeField]
        public ContentSizeFitter content_gan_name_contentsizefitter;
    
        [SerializeField]
        public Text content_gan_name_lv_text;
    
        /// <summary>
        /// naijiu block, found only in Gan: a container Image, a Text, and a Slider whose
        /// Background, Fill and Handle images are kept as separate fields, so their look can be
        /// changed without going through the Slider.
        /// </summary>
        [SerializeField]
        public Image content_gan_naijiu_image;
    
        [SerializeField]
        public Text content_gan_naijiu_text_text;
    
        /// <summary>
        /// Slider at Content/Gan/naijiu/Slider. Its Fill and Handle images sit under the standard
        /// Fill Area and Handle Slide Area children, and the field names drop the spaces in those
        /// names.
        /// </summary>
        [SerializeField]
        public Slider content_gan_naijiu_slider_slider;
    
        [SerializeField]
        public Image content_gan_naijiu_slider_background_image;
    
        [SerializeField]
        public Image content_gan_naijiu_slider_fillarea_fill_image;
    
        [SerializeField]
        public Image content_gan_naijiu_slider_handleslidearea_handle_image;
    
        /// <summary>
        /// Value text on the slider, with its own ContentSizeFitter and a child Add text. Each
        /// xiaohao slider below repeats this value-plus-Add trio.
        /// </summary>
        [SerializeField]
        public Text content_gan_naijiu_slider_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_gan_naijiu_slider_value_contentsizefitter;
    
        [SerializeField]
        public Text content_gan_naijiu_slider_value_add_text;
    
        /// <summary>
        /// xiaohao block: a container Image, a heading Text, and a VerticalLayoutGroup named s that
        /// stacks three sliders named Slider, Slider (1) and Slider (2), each with nine captured
        /// components.
        /// </summary>
        [SerializeField]
        public Image content_gan_xiaohao_image;
    
        [SerializeField]
        public Text content_gan_xiaohao_text_text;
    
        [SerializeField]
        public VerticalLayoutGroup content_gan_xiaohao_s_verticallayoutgroup;
    
        /// <summary>
        /// First of the three stacked sliders. Its nine fields are the Slider; its Background, Fill
        /// and Handle images; two further Images; the Value text with its fitter; and the Add text
        /// under Value.
        /// </summary>
        [SerializeField]
        public Slider content_gan_xiaohao_s_slider_slider;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider_background_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider_fillarea_fill_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider_handleslidearea_handle_image;
    
        /// <summary>
        /// In this first Gan slider the first extra Image is found at Image (1), so the field is
        /// named image1. The other Gan sliders and every Xian and Er slider look up a child named
        /// Image and use a field named image, so code that handles the sliders uniformly has to
        /// account for this one name.
        /// </summary>
        [SerializeField]
        public Image content_gan_xiaohao_s_slider_image1_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider_image2_image;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_gan_xiaohao_s_slider_value_contentsizefitter;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider_value_add_text;
    
        /// <summary>
        /// Second stacked slider, Slider (1) in the hierarchy, which the naming rule turns into
        /// slider1. Its extra Image is named Image here.
        /// </summary>
        [SerializeField]
        public Slider content_gan_xiaohao_s_slider1_slider;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider1_background_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider1_fillarea_fill_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider1_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider1_image_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider1_image2_image;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider1_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_gan_xiaohao_s_slider1_value_contentsizefitter;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider1_value_add_text;
    
        /// <summary>
        /// Third stacked slider, Slider (2). With the two above, Gan has three fixed slots. This
        /// class neither hides nor shows them, so data with more or fewer entries has to be handled
        /// by the code that fills them.
        /// </summary>
        [SerializeField]
        public Slider content_gan_xiaohao_s_slider2_slider;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider2_background_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider2_fillarea_fill_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider2_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider2_image_image;
    
        [SerializeField]
        public Image content_gan_xiaohao_s_slider2_image2_image;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider2_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_gan_xiaohao_s_slider2_value_contentsizefitter;
    
        [SerializeField]
        public Text content_gan_xiaohao_s_slider2_value_add_text;
    
        /// <summary>
        /// teshu block: an Image and a Text, plus a bg Image with a Desc text under it. All four
        /// are plain references with no input wired.
        /// </summary>
        [SerializeField]
        public Image content_gan_teshu_image;
    
        [SerializeField]
        public Text content_gan_teshu_text_text;
    
        [SerializeField]
        public Image content_gan_teshu_bg_image;
    
        [SerializeField]
        public Text content_gan_teshu_bg_desc_text;
    
        /// <summary>
        /// Scroll view for Gan. The ScrollRect sits on ScrollView, and the ViewPort object carries
        /// three components captured separately: a Mask, an Image and a RectMask2D, each found on
        /// the same path.
        /// </summary>
        [SerializeField]
        public ScrollRect content_gan_scrollview_scrollrect;
    
        [SerializeField]
        public Mask content_gan_scrollview_viewport_mask;
    
        [SerializeField]
        public Image content_gan_scrollview_viewport_image;
    
        [SerializeField]
        public RectMask2D content_gan_scrollview_viewport_rectmask2d;
    
        /// <summary>
        /// Content under ViewPort has a GridLayoutGroup that places its children in a grid, and a
        /// ContentSizeFitter that can let its rect follow the size of those children inside the
        /// ScrollRect.
        /// </summary>
        [SerializeField]
        public GridLayoutGroup content_gan_scrollview_viewport_content_gridlayoutgroup;
    
        [SerializeField]
        public ContentSizeFitter content_gan_scrollview_viewport_content_contentsizefitter;
    
        /// <summary>
        /// The single Item under Content, with an Image, a Button and a UIItemView on one object.
        /// Only this object is wired in AddEvent; any further children placed under Content get no
        /// click handler from this class.
        /// </summary>
        [SerializeField]
        public Image content_gan_scrollview_viewport_content_item_image;
    
        [SerializeField]
        public Button content_gan_scrollview_viewport_content_item_button;
    
        /// <summary>
        /// UIItemView on Item. This class only stores the reference and calls nothing on it.
        /// </summary>
        [SerializeField]
        public UIItemView content_gan_scrollview_viewport_content_item_uiitemview;
    

        /// <summary>
        /// UpButton for Gan: the root Image and Button, then the Text, num, AdIcon, Full and Lock
        /// children. Text, num and Full each have a Shadow captured alongside their Text, for
        /// twelve components in all.
        /// </summary>
        [SerializeField]
        public Image content_gan_upbutton_image;
    
        [SerializeField]
        public Button content_gan_upbutton_button;
    
        [SerializeField]
        public Text content_gan_upbutton_text_text;
    
        [SerializeField]
        public Shadow content_gan_upbutton_text_shadow;
    
        /// <summary>
        /// The num text shares its object with a Shadow and a ContentSizeFitter, and has an Icon
        /// image beneath it.
        /// </summary>
        [SerializeField]
        public Text content_gan_upbutton_num_text;
    
        [SerializeField]
        public Shadow content_gan_upbutton_num_shadow;
    
        [SerializeField]
        public ContentSizeFitter content_gan_upbutton_num_contentsizefitter;
    
        [SerializeField]
        public Image content_gan_upbutton_num_icon_image;
    
        /// <summary>
        /// AdIcon, Full and Lock are separate children under UpButton. This class toggles none of
        /// them, and the click trigger on the Button stays registered whichever of them is shown.
        /// </summary>
        [SerializeField]
        public Image content_gan_upbutton_adicon_image;
    
        [SerializeField]
        public Text content_gan_upbutton_full_text;
    
        [SerializeField]
        public Shadow content_gan_upbutton_full_shadow;
    
        [SerializeField]
        public Image content_gan_upbutton_lock_image;
    

        /// <summary>
        /// ResetButton, found only in Gan: the same layout as UpButton minus the Full text, so it
        /// has ten captured components against twelve for UpButton.
        /// </summary>
        [SerializeField]
        public Image content_gan_resetbutton_image;
    
        [SerializeField]
        public Button content_gan_resetbutton_button;
    
        [SerializeField]
        public Text content_gan_resetbutton_text_text;
    
        [SerializeField]
        public Shadow content_gan_resetbutton_text_shadow;
    
        [SerializeField]
        public Text content_gan_resetbutton_num_text;
    
        [SerializeField]
        public Shadow content_gan_resetbutton_num_shadow;
    
        [SerializeField]
        public ContentSizeFitter content_gan_resetbutton_num_contentsizefitter;
    
        [SerializeField]
        public Image content_gan_resetbutton_num_icon_image;
    
        [SerializeField]
        public Image content_gan_resetbutton_adicon_image;
    
        [SerializeField]
        public Image content_gan_resetbutton_lock_image;
    

        /// <summary>
        /// AdRepairButton, found only in Gan: Image and Button; Text and num, each with a Shadow;
        /// AdIcon; a Loading image; a TextCD text; and Lock, ten fields in all. Unlike UpButton and
        /// ResetButton, its num has no ContentSizeFitter and no Icon.
        /// </summary>
        [SerializeField]
        public Image content_gan_adrepairbutton_image;
    
        [SerializeField]
        public Button content_gan_adrepairbutton_button;
    
        [SerializeField]
        public Text content_gan_adrepairbutton_text_text;
    
        [SerializeField]
        public Shadow content_gan_adrepairbutton_text_shadow;
    
        [SerializeField]
        public Text content_gan_adrepairbutton_num_text;
    
        [SerializeField]
        public Shadow content_gan_adrepairbutton_num_shadow;
    
        [SerializeField]
        public Image content_gan_adrepairbutton_adicon_image;
    
        [SerializeField]
        public Image content_gan_adrepairbutton_loading_image;
    
        [SerializeField]
        public Text content_gan_adrepairbutton_textcd_text;
    
        [SerializeField]
        public Image content_gan_adrepairbutton_lock_image;
    

        /// <summary>
        /// Xian section at Content/Xian: a name with lv, xiaohao with three sliders, teshu, a
        /// scroll view with one Item, and UpButton. It has no naijiu block, ResetButton or
        /// AdRepairButton.
        /// </summary>
        [SerializeField]
        public Image content_xian_image;
    
        [SerializeField]
        public Text content_xian_name_text;
    
        [SerializeField]
        public ContentSizeFitter content_xian_name_contentsizefitter;
    
        [SerializeField]
        public Text content_xian_name_lv_text;
    
        [SerializeField]
        public Image content_xian_xiaohao_image;
    
        [SerializeField]
        public Text content_xian_xiaohao_text_text;
    
        [SerializeField]
        public VerticalLayoutGroup content_xian_xiaohao_s_verticallayoutgroup;
    
        /// <summary>
        /// First Xian slider at Content/Xian/xiaohao/s/Slider. It has the same nine-field shape as
        /// in Gan, but its extra Image is named Image rather than Image (1).
        /// </summary>
        [SerializeField]
        public Slider content_xian_xiaohao_s_slider_slider;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider_background_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider_fillarea_fill_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider_image_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider_image2_image;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_xian_xiaohao_s_slider_value_contentsizefitter;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider_value_add_text;
    
        /// <summary>
        /// Slider (1) here and Slider (2) below repeat the nine-field block; only the path segment
        /// and the slider1 or slider2 infix change.
        /// </summary>
        [SerializeField]
        public Slider content_xian_xiaohao_s_slider1_slider;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider1_background_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider1_fillarea_fill_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider1_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider1_image_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider1_image2_image;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider1_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_xian_xiaohao_s_slider1_value_contentsizefitter;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider1_value_add_text;
    
        [SerializeField]
        public Slider content_xian_xiaohao_s_slider2_slider;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider2_background_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider2_fillarea_fill_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider2_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider2_image_image;
    
        [SerializeField]
        public Image content_xian_xiaohao_s_slider2_image2_image;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider2_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_xian_xiaohao_s_slider2_value_contentsizefitter;
    
        [SerializeField]
        public Text content_xian_xiaohao_s_slider2_value_add_text;
    
        /// <summary>
        /// Xian teshu block, shaped like the Gan one: an Image and a Text, and a bg Image holding a
        /// Desc text.
        /// </summary>
        [SerializeField]
        public Image content_xian_teshu_image;
    
        [SerializeField]
        public Text content_xian_teshu_text_text;
    
        [SerializeField]
        public Image content_xian_teshu_bg_image;
    
        [SerializeField]
        public Text content_xian_teshu_bg_desc_text;
    
        /// <summary>
        /// Xian scroll view. ViewPort again carries the Mask, Image and RectMask2D together, and
        /// the single Item below it is the one wired to
        /// contentXianScrollviewViewportContentItemClickedCallback.
        /// </summary>
        [SerializeField]
        public ScrollRect content_xian_scrollview_scrollrect;
    
        [SerializeField]
        public Mask content_xian_scrollview_viewport_mask;
    
        [SerializeField]
        public Image content_xian_scrollview_viewport_image;
    
        [SerializeField]
        public RectMask2D content_xian_scrollview_viewport_rectmask2d;
    
        [SerializeField]
        public GridLayoutGroup content_xian_scrollview_viewport_content_gridlayoutgroup;
    
        [SerializeField]
        public ContentSizeFitter content_xian_scrollview_viewport_content_contentsizefitter;
    
        [SerializeField]
        public Image content_xian_scrollview_viewport_content_item_image;
    
        [SerializeField]
        public Button content_xian_scrollview_viewport_content_item_button;
    
        [SerializeField]
        public UIItemView content_xian_scrollview_viewport_content_item_uiitemview;
    

        /// <summary>
        /// Xian UpButton, with the same twelve components as the Gan UpButton, wired to
        /// contentXianUpbuttonClickedCallback. Besides the Item, it is the only button in this
        /// section.
        /// </summary>
        [SerializeField]
        public Image content_xian_upbutton_image;
    
        [SerializeField]
        public Button content_xian_upbutton_button;
    
        [SerializeField]
        public Text content_xian_upbutton_text_text;
    
        [SerializeField]
        public Shadow content_xian_upbutton_text_shadow;
    
        [SerializeField]
        public Text content_xian_upbutton_num_text;
    
        [SerializeField]
        public Shadow content_xian_upbutton_num_shadow;
    
        [SerializeField]
        public ContentSizeFitter content_xian_upbutton_num_contentsizefitter;
    
        [SerializeField]
        public Image content_xian_upbutton_num_icon_image;
    
        [SerializeField]
        public Image content_xian_upbutton_adicon_image;
    
        [SerializeField]
        public Text content_xian_upbutton_full_text;
    
        [SerializeField]
        public Shadow content_xian_upbutton_full_shadow;
    
        [SerializeField]
        public Image content_xian_upbutton_lock_image;
    

        /// <summary>
        /// Er section at Content/Er. It matches Xian field for field and has its own Item and
        /// UpButton, wired to the two Er callbacks.
        /// </summary>
        [SerializeField]
        public Image content_er_image;
    
        [SerializeField]
        public Text content_er_name_text;
    
        [SerializeField]
        public ContentSizeFitter content_er_name_contentsizefitter;
    
        [SerializeField]
        public Text content_er_name_lv_text;
    
        [SerializeField]
        public Image content_er_xiaohao_image;
    
        [SerializeField]
        public Text content_er_xiaohao_text_text;
    
        [SerializeField]
        public VerticalLayoutGroup content_er_xiaohao_s_verticallayoutgroup;
    
        /// <summary>
        /// The Er sliders follow the Xian pattern, with children named Image and Image2 in all
        /// three.
        /// </summary>
        [SerializeField]
        public Slider content_er_xiaohao_s_slider_slider;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider_background_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider_fillarea_fill_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider_image_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider_image2_image;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_er_xiaohao_s_slider_value_contentsizefitter;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider_value_add_text;
    
        [SerializeField]
        public Slider content_er_xiaohao_s_slider1_slider;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider1_background_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider1_fillarea_fill_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider1_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider1_image_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider1_image2_image;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider1_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_er_xiaohao_s_slider1_value_contentsizefitter;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider1_value_add_text;
    
        [SerializeField]
        public Slider content_er_xiaohao_s_slider2_slider;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider2_background_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider2_fillarea_fill_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider2_handleslidearea_handle_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider2_image_image;
    
        [SerializeField]
        public Image content_er_xiaohao_s_slider2_image2_image;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider2_value_text;
    
        [SerializeField]
        public ContentSizeFitter content_er_xiaohao_s_slider2_value_contentsizefitter;
    
        [SerializeField]
        public Text content_er_xiaohao_s_slider2_value_add_text;
    
        [SerializeField]
        public Image content_er_teshu_image;
    
        [SerializeField]
        public Text content_er_teshu_text_text;
    
        [SerializeField]
        public Image content_er_teshu_bg_image;
    
        [SerializeField]
        public Text content_er_teshu_bg_desc_text;
    
        /// <summary>
        /// Er scroll view and Item, with the same component trio on ViewPort as the other two
        /// sections.
        /// </summary>
        [SerializeField]
        public ScrollRect content_er_scrollview_scrollrect;
    
        [SerializeField]
        public Mask content_er_scrollview_viewport_mask;
    
        [SerializeField]
        public Image content_er_scrollview_viewport_image;
    
        [SerializeField]
        public RectMask2D content_er_scrollview_viewport_rectmask2d;
    
        [SerializeField]
        public GridLayoutGroup content_er_scrollview_viewport_content_gridlayoutgroup;
    
        [SerializeField]
        public ContentSizeFitter content_er_scrollview_viewport_content_contentsizefitter;
    
        [SerializeField]
        public Image content_er_scrollview_viewport_content_item_image;
    
        [SerializeField]
        public Button content_er_scrollview_viewport_content_item_button;
    
        [SerializeField]
        public UIItemView content_er_scrollview_viewport_content_item_uiitemview;
    

        /// <summary>
        /// Er UpButton, twelve components, wired to contentErUpbuttonClickedCallback.
        /// </summary>
        [SerializeField]
        public Image content_er_upbutton_image;
    
        [SerializeField]
        public Button content_er_upbutton_button;
    
        [SerializeField]
        public Text content_er_upbutton_text_text;
    
        [SerializeField]
        public Shadow content_er_upbutton_text_shadow;
    
        [SerializeField]
        public Text content_er_upbutton_num_text;
    
        [SerializeField]
        public Shadow content_er_upbutton_num_shadow;
    
        [SerializeField]
        public ContentSizeFitter content_er_upbutton_num_contentsizefitter;
    
        [SerializeField]
        public Image content_er_upbutton_num_icon_image;
    
        [SerializeField]
        public Image content_er_upbutton_adicon_image;
    
        [SerializeField]
        public Text content_er_upbutton_full_text;
    
        [SerializeField]
        public Shadow content_er_upbutton_full_shadow;
    
        [SerializeField]
        public Image content_er_upbutton_lock_image;
    
        #endregion

        /// <summary>
        /// Public delegate fields, one per Button, each invoked from its handler with the
        /// GameObject that the trigger passed in. They are plain fields, not events, so outside
        /// code can replace a listener with = or add one with +=. A combined delegate runs its
        /// targets in the order they were added, and an exception in one stops the rest. A field
        /// left null makes the click do nothing.
        /// </summary>
        public System.Action<GameObject> closebuttonClickedCallback;
    
        /// <summary>
        /// Receives clicks from the Gan selector under Btns, with whatever GameObject the click
        /// trigger handed to OnBtnsGanClicked.
        /// </summary>
        public System.Action<GameObject> btnsGanClickedCallback;
    
        public System.Action<GameObject> btnsXianClickedCallback;
    
        public System.Action<GameObject> btnsErClickedCallback;
    
        /// <summary>
        /// Fired only for the single Item in the Gan scroll view, not for other objects under its
        /// Content.
        /// </summary>
        public System.Action<GameObject> contentGanScrollviewViewportContentItemClickedCallback;
    
        public System.Action<GameObject> contentGanUpbuttonClickedCallback;
    
        /// <summary>
        /// The reset and repair callbacks exist only for Gan, matching the buttons that exist only
        /// in that section.
        /// </summary>
        public System.Action<GameObject> contentGanResetbuttonClickedCallback;
    
        public System.Action<GameObject> contentGanAdrepairbuttonClickedCallback;
    
        /// <summary>
        /// Xian item and UpButton callbacks. There is no Xian reset or repair callback because that
        /// section has no such buttons.
        /// </summary>
        public System.Action<GameObject> contentXianScrollviewViewportContentItemClickedCallback;
    
        public System.Action<GameObject> contentXianUpbuttonClickedCallback;
    
        /// <summary>
        /// Er callbacks, mirroring the Xian pair.
        /// </summary>
        public System.Action<GameObject> contentErScrollviewViewportContentItemClickedCallback;
    
        public System.Action<GameObject> contentErUpbuttonClickedCallback;
    

        /// <summary>
        /// Unity calls Awake once per component instance, when its GameObject first becomes active,
        /// even if this component is disabled. Every reference and trigger is therefore in place
        /// before Start and before any later setup of the callback fields.
        /// </summary>
        private void Awake()
        {
            // Must run first: AddEvent reads .gameObject from twelve Button fields, and any of
            // them the inspector left empty would still be null without these lookups.
            InitUI();
            // The handlers read the callback fields at click time, so callbacks assigned after
            // Awake still take effect for later clicks.
            AddEvent();
        }
        /// <summary>
        /// Fills each reference that the inspector left empty. Every line tests its own field and
        /// calls UIUtils.Find with this transform, the component type and a literal path only when
        /// that field is null. Fields that are already set are kept, so inspector wiring wins and
        /// the lookups fill only the gaps. Unity's overloaded == treats a destroyed or unassigned
        /// reference as null, so such a reference is looked up again.
        /// </summary>
        private void InitUI()
        {
            // Uses GetComponent rather than UIUtils.Find because this component sits on this
            // GameObject itself, not at a child path.
            if (uiupgradeuiview == null) { uiupgradeuiview = transform.GetComponent<UIUpgradeUIView>(); }
            // Each path is passed together with this transform, and the paths name children under
            // it, starting with Back.
            if (back_image == null) { back_image = UIUtils.Find<Image>(transform, "Back"); }

            // Three lookups on the same path CloseButton, one per component type. If the inspector
            // set the Button but left the Image empty, only the Image is looked up here, so the
            // two can come from different objects when the inspector reference points elsewhere.
            if (closebutton_image == null) { closebutton_image = UIUtils.Find<Image>(transform, "CloseButton"); }
            if (closebutton_button == null) { closebutton_button = UIUtils.Find<Button>(transform, "CloseButton"); }
            if (closebutton_animator == null) { closebutton_animator = UIUtils.Find<Animator>(transform, "CloseButton"); }
            // Btns and its three selectors. Each selector takes four lookups: two on the selector
            // path and one each for its Text and Image children.
            if (btns_horizontallayoutgroup == null) { btns_horizontallayoutgroup = UIUtils.Find<HorizontalLayoutGroup>(transform, "Btns"); }
            if (btns_gan_image == null) { btns_gan_image = UIUtils.Find<Image>(transform, "Btns/Gan"); }
            if (btns_gan_button == null) { btns_gan_button = UIUtils.Find<Button>(transform, "Btns/Gan"); }
            if (btns_gan_text_text == null) { btns_gan_text_text = UIUtils.Find<Text>(transform, "Btns/Gan/Text"); }
            if (btns_gan_image_image == null) { btns_gan_image_image = UIUtils.Find<Image>(transform, "Btns/Gan/Image"); }
            if (btns_xian_image == null) { btns_xian_image = UIUtils.Find<Image>(transform, "Btns/Xian"); }
            if (btns_xian_button == null) { btns_xian_button = UIUtils.Find<Button>(transform, "Btns/Xian"); }
            if (btns_xian_text_text == null) { btns_xian_text_text = UIUtils.Find<Text>(transform, "Btns/Xian/Text"); }
            if (btns_xian_image_image == null) { btns_xian_image_image = UIUtils.Find<Image>(transform, "Btns/Xian/Image"); }
            if (btns_er_image == null) { btns_er_image = UIUtils.Find<Image>(transform, "Btns/Er"); }
            if (btns_er_button == null) { btns_er_button = UIUtils.Find<Button>(transform, "Btns/Er"); }
            if (btns_er_text_text == null) { btns_er_text_text = UIUtils.Find<Text>(transform, "Btns/Er/Text"); }
            if (btns_er_image_image == null) { btns_er_image_image = UIUtils.Find<Image>(transform, "Btns/Er/Image"); }

            // Gan section lookups, in hierarchy order: name, naijiu, xiaohao, teshu, ScrollView,
            // UpButton, ResetButton, AdRepairButton.
            if (content_gan_image == null) { content_gan_image = UIUtils.Find<Image>(transform, "Content/Gan"); }
            if (content_gan_name_text == null) { content_gan_name_text = UIUtils.Find<Text>(transform, "Content/Gan/name"); }
            if (content_gan_name_contentsizefitter == null) { content_gan_name_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/name"); }
            if (content_gan_name_lv_text == null) { content_gan_name_lv_text = UIUtils.Find<Text>(transform, "Content/Gan/name/lv"); }
            if (content_gan_naijiu_image == null) { content_gan_naijiu_image = UIUtils.Find<Image>(transform, "Content/Gan/naijiu"); }
            if (content_gan_naijiu_text_text == null) { content_gan_naijiu_text_text = UIUtils.Find<Text>(transform, "Content/Gan/naijiu/Text"); }
            // The slider's inner parts use the child names Fill Area and Handle Slide Area, spaces
            // included, and the path must match the hierarchy exactly.
            if (content_gan_naijiu_slider_slider == null) { content_gan_naijiu_slider_slider = UIUtils.Find<Slider>(transform, "Content/Gan/naijiu/Slider"); }
            if (content_gan_naijiu_slider_background_image == null) { content_gan_naijiu_slider_background_image = UIUtils.Find<Image>(transform, "Content/Gan/naijiu/Slider/Background"); }
            if (content_gan_naijiu_slider_fillarea_fill_image == null) { content_gan_naijiu_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Gan/naijiu/Slider/Fill Area/Fill"); }
            if (content_gan_naijiu_slider_handleslidearea_handle_image == null) { content_gan_naijiu_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Gan/naijiu/Slider/Handle Slide Area/Handle"); }
            if (content_gan_naijiu_slider_value_text == null) { content_gan_naijiu_slider_value_text = UIUtils.Find<Text>(transform, "Content/Gan/naijiu/Slider/Value"); }
            if (content_gan_naijiu_slider_value_contentsizefitter == null) { content_gan_naijiu_slider_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/naijiu/Slider/Value"); }
            if (content_gan_naijiu_slider_value_add_text == null) { content_gan_naijiu_slider_value_add_text = UIUtils.Find<Text>(transform, "Content/Gan/naijiu/Slider/Value/Add"); }
            if (content_gan_xiaohao_image == null) { content_gan_xiaohao_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao"); }
            if (content_gan_xiaohao_text_text == null) { content_gan_xiaohao_text_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/Text"); }
            if (content_gan_xiaohao_s_verticallayoutgroup == null) { content_gan_xiaohao_s_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "Content/Gan/xiaohao/s"); }
            // Three sliders under xiaohao/s take nine lookups each. The path segments Slider,
            // Slider (1) and Slider (2) keep the space and parentheses as they appear in the
            // hierarchy.
            if (content_gan_xiaohao_s_slider_slider == null) { content_gan_xiaohao_s_slider_slider = UIUtils.Find<Slider>(transform, "Content/Gan/xiaohao/s/Slider"); }
            if (content_gan_xiaohao_s_slider_background_image == null) { content_gan_xiaohao_s_slider_background_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider/Background"); }
            if (content_gan_xiaohao_s_slider_fillarea_fill_image == null) { content_gan_xiaohao_s_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider/Fill Area/Fill"); }
            if (content_gan_xiaohao_s_slider_handleslidearea_handle_image == null) { content_gan_xiaohao_s_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider/Handle Slide Area/Handle"); }
            // This path uses Image (1), not Image; every other slider block looks up a child named
            // Image.
            if (content_gan_xiaohao_s_slider_image1_image == null) { content_gan_xiaohao_s_slider_image1_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider/Image (1)"); }
            if (content_gan_xiaohao_s_slider_image2_image == null) { content_gan_xiaohao_s_slider_image2_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider/Image2"); }
            if (content_gan_xiaohao_s_slider_value_text == null) { content_gan_xiaohao_s_slider_value_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider/Value"); }
            if (content_gan_xiaohao_s_slider_value_contentsizefitter == null) { content_gan_xiaohao_s_slider_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/xiaohao/s/Slider/Value"); }
            if (content_gan_xiaohao_s_slider_value_add_text == null) { content_gan_xiaohao_s_slider_value_add_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider/Value/Add"); }
            if (content_gan_xiaohao_s_slider1_slider == null) { content_gan_xiaohao_s_slider1_slider = UIUtils.Find<Slider>(transform, "Content/Gan/xiaohao/s/Slider (1)"); }
            if (content_gan_xiaohao_s_slider1_background_image == null) { content_gan_xiaohao_s_slider1_background_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (1)/Background"); }
            if (content_gan_xiaohao_s_slider1_fillarea_fill_image == null) { content_gan_xiaohao_s_slider1_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (1)/Fill Area/Fill"); }
            if (content_gan_xiaohao_s_slider1_handleslidearea_handle_image == null) { content_gan_xiaohao_s_slider1_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (1)/Handle Slide Area/Handle"); }
            if (content_gan_xiaohao_s_slider1_image_image == null) { content_gan_xiaohao_s_slider1_image_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (1)/Image"); }
            if (content_gan_xiaohao_s_slider1_image2_image == null) { content_gan_xiaohao_s_slider1_image2_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (1)/Image2"); }
            if (content_gan_xiaohao_s_slider1_value_text == null) { content_gan_xiaohao_s_slider1_value_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider (1)/Value"); }
            if (content_gan_xiaohao_s_slider1_value_contentsizefitter == null) { content_gan_xiaohao_s_slider1_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/xiaohao/s/Slider (1)/Value"); }
            if (content_gan_xiaohao_s_slider1_value_add_text == null) { content_gan_xiaohao_s_slider1_value_add_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider (1)/Value/Add"); }
            if (content_gan_xiaohao_s_slider2_slider == null) { content_gan_xiaohao_s_slider2_slider = UIUtils.Find<Slider>(transform, "Content/Gan/xiaohao/s/Slider (2)"); }
            if (content_gan_xiaohao_s_slider2_background_image == null) { content_gan_xiaohao_s_slider2_background_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (2)/Background"); }
            if (content_gan_xiaohao_s_slider2_fillarea_fill_image == null) { content_gan_xiaohao_s_slider2_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (2)/Fill Area/Fill"); }
            if (content_gan_xiaohao_s_slider2_handleslidearea_handle_image == null) { content_gan_xiaohao_s_slider2_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (2)/Handle Slide Area/Handle"); }
            if (content_gan_xiaohao_s_slider2_image_image == null) { content_gan_xiaohao_s_slider2_image_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (2)/Image"); }
            if (content_gan_xiaohao_s_slider2_image2_image == null) { content_gan_xiaohao_s_slider2_image2_image = UIUtils.Find<Image>(transform, "Content/Gan/xiaohao/s/Slider (2)/Image2"); }
            if (content_gan_xiaohao_s_slider2_value_text == null) { content_gan_xiaohao_s_slider2_value_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider (2)/Value"); }
            if (content_gan_xiaohao_s_slider2_value_contentsizefitter == null) { content_gan_xiaohao_s_slider2_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/xiaohao/s/Slider (2)/Value"); }
            if (content_gan_xiaohao_s_slider2_value_add_text == null) { content_gan_xiaohao_s_slider2_value_add_text = UIUtils.Find<Text>(transform, "Content/Gan/xiaohao/s/Slider (2)/Value/Add"); }
            if (content_gan_teshu_image == null) { content_gan_teshu_image = UIUtils.Find<Image>(transform, "Content/Gan/teshu"); }
            if (content_gan_teshu_text_text == null) { content_gan_teshu_text_text = UIUtils.Find<Text>(transform, "Content/Gan/teshu/Text"); }
            if (content_gan_teshu_bg_image == null) { content_gan_teshu_bg_image = UIUtils.Find<Image>(transform, "Content/Gan/teshu/bg"); }
            if (content_gan_teshu_bg_desc_text == null) { content_gan_teshu_bg_desc_text = UIUtils.Find<Text>(transform, "Content/Gan/teshu/bg/Desc"); }
            if (content_gan_scrollview_scrollrect == null) { content_gan_scrollview_scrollrect = UIUtils.Find<ScrollRect>(transform, "Content/Gan/ScrollView"); }
            // The Mask, Image and RectMask2D are all taken from ScrollView/ViewPort.
            if (content_gan_scrollview_viewport_mask == null) { content_gan_scrollview_viewport_mask = UIUtils.Find<Mask>(transform, "Content/Gan/ScrollView/ViewPort"); }
            if (content_gan_scrollview_viewport_image == null) { content_gan_scrollview_viewport_image = UIUtils.Find<Image>(transform, "Content/Gan/ScrollView/ViewPort"); }
            if (content_gan_scrollview_viewport_rectmask2d == null) { content_gan_scrollview_viewport_rectmask2d = UIUtils.Find<RectMask2D>(transform, "Content/Gan/ScrollView/ViewPort"); }
            if (content_gan_scrollview_viewport_content_gridlayoutgroup == null) { content_gan_scrollview_viewport_content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "Content/Gan/ScrollView/ViewPort/Content"); }
            if (content_gan_scrollview_viewport_content_contentsizefitter == null) { content_gan_scrollview_viewport_content_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/ScrollView/ViewPort/Content"); }
            // Only Content/Item is looked up, the one item instance in the hierarchy.
            if (content_gan_scrollview_viewport_content_item_image == null) { content_gan_scrollview_viewport_content_item_image = UIUtils.Find<Image>(transform, "Content/Gan/ScrollView/ViewPort/Content/Item"); }
            if (content_gan_scrollview_viewport_content_item_button == null) { content_gan_scrollview_viewport_content_item_button = UIUtils.Find<Button>(transform, "Content/Gan/ScrollView/ViewPort/Content/Item"); }
            if (content_gan_scrollview_viewport_content_item_uiitemview == null) { content_gan_scrollview_viewport_content_item_uiitemview = UIUtils.Find<UIItemView>(transform, "Content/Gan/ScrollView/ViewPort/Content/Item"); }
            // UpButton lookups: the Text, num and Full children each yield both a Text and a
            // Shadow from one path.
            if (content_gan_upbutton_image == null) { content_gan_upbutton_image = UIUtils.Find<Image>(transform, "Content/Gan/UpButton"); }
            if (content_gan_upbutton_button == null) { content_gan_upbutton_button = UIUtils.Find<Button>(transform, "Content/Gan/UpButton"); }
            if (content_gan_upbutton_text_text == null) { content_gan_upbutton_text_text = UIUtils.Find<Text>(transform, "Content/Gan/UpButton/Text"); }
            if (content_gan_upbutton_text_shadow == null) { content_gan_upbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/UpButton/Text"); }
            if (content_gan_upbutton_num_text == null) { content_gan_upbutton_num_text = UIUtils.Find<Text>(transform, "Content/Gan/UpButton/num"); }
            if (content_gan_upbutton_num_shadow == null) { content_gan_upbutton_num_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/UpButton/num"); }
            if (content_gan_upbutton_num_contentsizefitter == null) { content_gan_upbutton_num_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/UpButton/num"); }
            if (content_gan_upbutton_num_icon_image == null) { content_gan_upbutton_num_icon_image = UIUtils.Find<Image>(transform, "Content/Gan/UpButton/num/Icon"); }
            if (content_gan_upbutton_adicon_image == null) { content_gan_upbutton_adicon_image = UIUtils.Find<Image>(transform, "Content/Gan/UpButton/AdIcon"); }
            if (content_gan_upbutton_full_text == null) { content_gan_upbutton_full_text = UIUtils.Find<Text>(transform, "Content/Gan/UpButton/Full"); }
            if (content_gan_upbutton_full_shadow == null) { content_gan_upbutton_full_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/UpButton/Full"); }
            if (content_gan_upbutton_lock_image == null) { content_gan_upbutton_lock_image = UIUtils.Find<Image>(transform, "Content/Gan/UpButton/Lock"); }
            // The ResetButton lookups mirror UpButton's but stop at Lock, with no Full child.
            if (content_gan_resetbutton_image == null) { content_gan_resetbutton_image = UIUtils.Find<Image>(transform, "Content/Gan/ResetButton"); }
            if (content_gan_resetbutton_button == null) { content_gan_resetbutton_button = UIUtils.Find<Button>(transform, "Content/Gan/ResetButton"); }
            if (content_gan_resetbutton_text_text == null) { content_gan_resetbutton_text_text = UIUtils.Find<Text>(transform, "Content/Gan/ResetButton/Text"); }
            if (content_gan_resetbutton_text_shadow == null) { content_gan_resetbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/ResetButton/Text"); }
            if (content_gan_resetbutton_num_text == null) { content_gan_resetbutton_num_text = UIUtils.Find<Text>(transform, "Content/Gan/ResetButton/num"); }
            if (content_gan_resetbutton_num_shadow == null) { content_gan_resetbutton_num_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/ResetButton/num"); }
            if (content_gan_resetbutton_num_contentsizefitter == null) { content_gan_resetbutton_num_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Gan/ResetButton/num"); }
            if (content_gan_resetbutton_num_icon_image == null) { content_gan_resetbutton_num_icon_image = UIUtils.Find<Image>(transform, "Content/Gan/ResetButton/num/Icon"); }
            if (content_gan_resetbutton_adicon_image == null) { content_gan_resetbutton_adicon_image = UIUtils.Find<Image>(transform, "Content/Gan/ResetButton/AdIcon"); }
            if (content_gan_resetbutton_lock_image == null) { content_gan_resetbutton_lock_image = UIUtils.Find<Image>(transform, "Content/Gan/ResetButton/Lock"); }
            // The AdRepairButton lookups include the Loading and TextCD children and no fitter or
            // Icon for num.
            if (content_gan_adrepairbutton_image == null) { content_gan_adrepairbutton_image = UIUtils.Find<Image>(transform, "Content/Gan/AdRepairButton"); }
            if (content_gan_adrepairbutton_button == null) { content_gan_adrepairbutton_button = UIUtils.Find<Button>(transform, "Content/Gan/AdRepairButton"); }
            if (content_gan_adrepairbutton_text_text == null) { content_gan_adrepairbutton_text_text = UIUtils.Find<Text>(transform, "Content/Gan/AdRepairButton/Text"); }
            if (content_gan_adrepairbutton_text_shadow == null) { content_gan_adrepairbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/AdRepairButton/Text"); }
            if (content_gan_adrepairbutton_num_text == null) { content_gan_adrepairbutton_num_text = UIUtils.Find<Text>(transform, "Content/Gan/AdRepairButton/num"); }
            if (content_gan_adrepairbutton_num_shadow == null) { content_gan_adrepairbutton_num_shadow = UIUtils.Find<Shadow>(transform, "Content/Gan/AdRepairButton/num"); }
            if (content_gan_adrepairbutton_adicon_image == null) { content_gan_adrepairbutton_adicon_image = UIUtils.Find<Image>(transform, "Content/Gan/AdRepairButton/AdIcon"); }
            if (content_gan_adrepairbutton_loading_image == null) { content_gan_adrepairbutton_loading_image = UIUtils.Find<Image>(transform, "Content/Gan/AdRepairButton/Loading"); }
            if (content_gan_adrepairbutton_textcd_text == null) { content_gan_adrepairbutton_textcd_text = UIUtils.Find<Text>(transform, "Content/Gan/AdRepairButton/TextCD"); }
            if (content_gan_adrepairbutton_lock_image == null) { content_gan_adrepairbutton_lock_image = UIUtils.Find<Image>(transform, "Content/Gan/AdRepairButton/Lock"); }
            // Xian lookups follow the same order as Gan, minus naijiu, ResetButton and
            // AdRepairButton.
            if (content_xian_image == null) { content_xian_image = UIUtils.Find<Image>(transform, "Content/Xian"); }
            if (content_xian_name_text == null) { content_xian_name_text = UIUtils.Find<Text>(transform, "Content/Xian/name"); }
            if (content_xian_name_contentsizefitter == null) { content_xian_name_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/name"); }
            if (content_xian_name_lv_text == null) { content_xian_name_lv_text = UIUtils.Find<Text>(transform, "Content/Xian/name/lv"); }
            if (content_xian_xiaohao_image == null) { content_xian_xiaohao_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao"); }
            if (content_xian_xiaohao_text_text == null) { content_xian_xiaohao_text_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/Text"); }
            if (content_xian_xiaohao_s_verticallayoutgroup == null) { content_xian_xiaohao_s_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "Content/Xian/xiaohao/s"); }
            if (content_xian_xiaohao_s_slider_slider == null) { content_xian_xiaohao_s_slider_slider = UIUtils.Find<Slider>(transform, "Content/Xian/xiaohao/s/Slider"); }
            if (content_xian_xiaohao_s_slider_background_image == null) { content_xian_xiaohao_s_slider_background_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider/Background"); }
            if (content_xian_xiaohao_s_slider_fillarea_fill_image == null) { content_xian_xiaohao_s_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider/Fill Area/Fill"); }
            if (content_xian_xiaohao_s_slider_handleslidearea_handle_image == null) { content_xian_xiaohao_s_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider/Handle Slide Area/Handle"); }
            // Unlike the first Gan slider, this one looks for a child named Image.
            if (content_xian_xiaohao_s_slider_image_image == null) { content_xian_xiaohao_s_slider_image_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider/Image"); }
            if (content_xian_xiaohao_s_slider_image2_image == null) { content_xian_xiaohao_s_slider_image2_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider/Image2"); }
            if (content_xian_xiaohao_s_slider_value_text == null) { content_xian_xiaohao_s_slider_value_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider/Value"); }
            if (content_xian_xiaohao_s_slider_value_contentsizefitter == null) { content_xian_xiaohao_s_slider_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/xiaohao/s/Slider/Value"); }
            if (content_xian_xiaohao_s_slider_value_add_text == null) { content_xian_xiaohao_s_slider_value_add_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider/Value/Add"); }
            if (content_xian_xiaohao_s_slider1_slider == null) { content_xian_xiaohao_s_slider1_slider = UIUtils.Find<Slider>(transform, "Content/Xian/xiaohao/s/Slider (1)"); }
            if (content_xian_xiaohao_s_slider1_background_image == null) { content_xian_xiaohao_s_slider1_background_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (1)/Background"); }
            if (content_xian_xiaohao_s_slider1_fillarea_fill_image == null) { content_xian_xiaohao_s_slider1_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (1)/Fill Area/Fill"); }
            if (content_xian_xiaohao_s_slider1_handleslidearea_handle_image == null) { content_xian_xiaohao_s_slider1_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (1)/Handle Slide Area/Handle"); }
            if (content_xian_xiaohao_s_slider1_image_image == null) { content_xian_xiaohao_s_slider1_image_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (1)/Image"); }
            if (content_xian_xiaohao_s_slider1_image2_image == null) { content_xian_xiaohao_s_slider1_image2_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (1)/Image2"); }
            if (content_xian_xiaohao_s_slider1_value_text == null) { content_xian_xiaohao_s_slider1_value_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider (1)/Value"); }
            if (content_xian_xiaohao_s_slider1_value_contentsizefitter == null) { content_xian_xiaohao_s_slider1_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/xiaohao/s/Slider (1)/Value"); }
            if (content_xian_xiaohao_s_slider1_value_add_text == null) { content_xian_xiaohao_s_slider1_value_add_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider (1)/Value/Add"); }
            if (content_xian_xiaohao_s_slider2_slider == null) { content_xian_xiaohao_s_slider2_slider = UIUtils.Find<Slider>(transform, "Content/Xian/xiaohao/s/Slider (2)"); }
            if (content_xian_xiaohao_s_slider2_background_image == null) { content_xian_xiaohao_s_slider2_background_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (2)/Background"); }
            if (content_xian_xiaohao_s_slider2_fillarea_fill_image == null) { content_xian_xiaohao_s_slider2_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (2)/Fill Area/Fill"); }
            if (content_xian_xiaohao_s_slider2_handleslidearea_handle_image == null) { content_xian_xiaohao_s_slider2_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (2)/Handle Slide Area/Handle"); }
            if (content_xian_xiaohao_s_slider2_image_image == null) { content_xian_xiaohao_s_slider2_image_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (2)/Image"); }
            if (content_xian_xiaohao_s_slider2_image2_image == null) { content_xian_xiaohao_s_slider2_image2_image = UIUtils.Find<Image>(transform, "Content/Xian/xiaohao/s/Slider (2)/Image2"); }
            if (content_xian_xiaohao_s_slider2_value_text == null) { content_xian_xiaohao_s_slider2_value_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider (2)/Value"); }
            if (content_xian_xiaohao_s_slider2_value_contentsizefitter == null) { content_xian_xiaohao_s_slider2_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/xiaohao/s/Slider (2)/Value"); }
            if (content_xian_xiaohao_s_slider2_value_add_text == null) { content_xian_xiaohao_s_slider2_value_add_text = UIUtils.Find<Text>(transform, "Content/Xian/xiaohao/s/Slider (2)/Value/Add"); }
            if (content_xian_teshu_image == null) { content_xian_teshu_image = UIUtils.Find<Image>(transform, "Content/Xian/teshu"); }
            if (content_xian_teshu_text_text == null) { content_xian_teshu_text_text = UIUtils.Find<Text>(transform, "Content/Xian/teshu/Text"); }
            if (content_xian_teshu_bg_image == null) { content_xian_teshu_bg_image = UIUtils.Find<Image>(transform, "Content/Xian/teshu/bg"); }
            if (content_xian_teshu_bg_desc_text == null) { content_xian_teshu_bg_desc_text = UIUtils.Find<Text>(transform, "Content/Xian/teshu/bg/Desc"); }
            // The Xian scroll view lookups repeat the Gan set with Content/Xian as the prefix,
            // down to the single Item.
            if (content_xian_scrollview_scrollrect == null) { content_xian_scrollview_scrollrect = UIUtils.Find<ScrollRect>(transform, "Content/Xian/ScrollView"); }
            if (content_xian_scrollview_viewport_mask == null) { content_xian_scrollview_viewport_mask = UIUtils.Find<Mask>(transform, "Content/Xian/ScrollView/ViewPort"); }
            if (content_xian_scrollview_viewport_image == null) { content_xian_scrollview_viewport_image = UIUtils.Find<Image>(transform, "Content/Xian/ScrollView/ViewPort"); }
            if (content_xian_scrollview_viewport_rectmask2d == null) { content_xian_scrollview_viewport_rectmask2d = UIUtils.Find<RectMask2D>(transform, "Content/Xian/ScrollView/ViewPort"); }
            if (content_xian_scrollview_viewport_content_gridlayoutgroup == null) { content_xian_scrollview_viewport_content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "Content/Xian/ScrollView/ViewPort/Content"); }
            if (content_xian_scrollview_viewport_content_contentsizefitter == null) { content_xian_scrollview_viewport_content_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/ScrollView/ViewPort/Content"); }
            if (content_xian_scrollview_viewport_content_item_image == null) { content_xian_scrollview_viewport_content_item_image = UIUtils.Find<Image>(transform, "Content/Xian/ScrollView/ViewPort/Content/Item"); }
            if (content_xian_scrollview_viewport_content_item_button == null) { content_xian_scrollview_viewport_content_item_button = UIUtils.Find<Button>(transform, "Content/Xian/ScrollView/ViewPort/Content/Item"); }
            if (content_xian_scrollview_viewport_content_item_uiitemview == null) { content_xian_scrollview_viewport_content_item_uiitemview = UIUtils.Find<UIItemView>(transform, "Content/Xian/ScrollView/ViewPort/Content/Item"); }
            if (content_xian_upbutton_image == null) { content_xian_upbutton_image = UIUtils.Find<Image>(transform, "Content/Xian/UpButton"); }
            if (content_xian_upbutton_button == null) { content_xian_upbutton_button = UIUtils.Find<Button>(transform, "Content/Xian/UpButton"); }
            if (content_xian_upbutton_text_text == null) { content_xian_upbutton_text_text = UIUtils.Find<Text>(transform, "Content/Xian/UpButton/Text"); }
            if (content_xian_upbutton_text_shadow == null) { content_xian_upbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Content/Xian/UpButton/Text"); }
            if (content_xian_upbutton_num_text == null) { content_xian_upbutton_num_text = UIUtils.Find<Text>(transform, "Content/Xian/UpButton/num"); }
            if (content_xian_upbutton_num_shadow == null) { content_xian_upbutton_num_shadow = UIUtils.Find<Shadow>(transform, "Content/Xian/UpButton/num"); }
            if (content_xian_upbutton_num_contentsizefitter == null) { content_xian_upbutton_num_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Xian/UpButton/num"); }
            if (content_xian_upbutton_num_icon_image == null) { content_xian_upbutton_num_icon_image = UIUtils.Find<Image>(transform, "Content/Xian/UpButton/num/Icon"); }
            if (content_xian_upbutton_adicon_image == null) { content_xian_upbutton_adicon_image = UIUtils.Find<Image>(transform, "Content/Xian/UpButton/AdIcon"); }
            if (content_xian_upbutton_full_text == null) { content_xian_upbutton_full_text = UIUtils.Find<Text>(transform, "Content/Xian/UpButton/Full"); }
            if (content_xian_upbutton_full_shadow == null) { content_xian_upbutton_full_shadow = UIUtils.Find<Shadow>(transform, "Content/Xian/UpButton/Full"); }
            if (content_xian_upbutton_lock_image == null) { content_xian_upbutton_lock_image = UIUtils.Find<Image>(transform, "Content/Xian/UpButton/Lock"); }
            // Er lookups repeat the Xian list with Content/Er as the prefix.
            if (content_er_image == null) { content_er_image = UIUtils.Find<Image>(transform, "Content/Er"); }
            if (content_er_name_text == null) { content_er_name_text = UIUtils.Find<Text>(transform, "Content/Er/name"); }
            if (content_er_name_contentsizefitter == null) { content_er_name_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/name"); }
            if (content_er_name_lv_text == null) { content_er_name_lv_text = UIUtils.Find<Text>(transform, "Content/Er/name/lv"); }
            if (content_er_xiaohao_image == null) { content_er_xiaohao_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao"); }
            if (content_er_xiaohao_text_text == null) { content_er_xiaohao_text_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/Text"); }
            if (content_er_xiaohao_s_verticallayoutgroup == null) { content_er_xiaohao_s_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "Content/Er/xiaohao/s"); }
            if (content_er_xiaohao_s_slider_slider == null) { content_er_xiaohao_s_slider_slider = UIUtils.Find<Slider>(transform, "Content/Er/xiaohao/s/Slider"); }
            if (content_er_xiaohao_s_slider_background_image == null) { content_er_xiaohao_s_slider_background_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider/Background"); }
            if (content_er_xiaohao_s_slider_fillarea_fill_image == null) { content_er_xiaohao_s_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider/Fill Area/Fill"); }
            if (content_er_xiaohao_s_slider_handleslidearea_handle_image == null) { content_er_xiaohao_s_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider/Handle Slide Area/Handle"); }
            if (content_er_xiaohao_s_slider_image_image == null) { content_er_xiaohao_s_slider_image_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider/Image"); }
            if (content_er_xiaohao_s_slider_image2_image == null) { content_er_xiaohao_s_slider_image2_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider/Image2"); }
            if (content_er_xiaohao_s_slider_value_text == null) { content_er_xiaohao_s_slider_value_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider/Value"); }
            if (content_er_xiaohao_s_slider_value_contentsizefitter == null) { content_er_xiaohao_s_slider_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/xiaohao/s/Slider/Value"); }
            if (content_er_xiaohao_s_slider_value_add_text == null) { content_er_xiaohao_s_slider_value_add_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider/Value/Add"); }
            if (content_er_xiaohao_s_slider1_slider == null) { content_er_xiaohao_s_slider1_slider = UIUtils.Find<Slider>(transform, "Content/Er/xiaohao/s/Slider (1)"); }
            if (content_er_xiaohao_s_slider1_background_image == null) { content_er_xiaohao_s_slider1_background_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (1)/Background"); }
            if (content_er_xiaohao_s_slider1_fillarea_fill_image == null) { content_er_xiaohao_s_slider1_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (1)/Fill Area/Fill"); }
            if (content_er_xiaohao_s_slider1_handleslidearea_handle_image == null) { content_er_xiaohao_s_slider1_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (1)/Handle Slide Area/Handle"); }
            if (content_er_xiaohao_s_slider1_image_image == null) { content_er_xiaohao_s_slider1_image_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (1)/Image"); }
            if (content_er_xiaohao_s_slider1_image2_image == null) { content_er_xiaohao_s_slider1_image2_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (1)/Image2"); }
            if (content_er_xiaohao_s_slider1_value_text == null) { content_er_xiaohao_s_slider1_value_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider (1)/Value"); }
            if (content_er_xiaohao_s_slider1_value_contentsizefitter == null) { content_er_xiaohao_s_slider1_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/xiaohao/s/Slider (1)/Value"); }
            if (content_er_xiaohao_s_slider1_value_add_text == null) { content_er_xiaohao_s_slider1_value_add_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider (1)/Value/Add"); }
            if (content_er_xiaohao_s_slider2_slider == null) { content_er_xiaohao_s_slider2_slider = UIUtils.Find<Slider>(transform, "Content/Er/xiaohao/s/Slider (2)"); }
            if (content_er_xiaohao_s_slider2_background_image == null) { content_er_xiaohao_s_slider2_background_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (2)/Background"); }
            if (content_er_xiaohao_s_slider2_fillarea_fill_image == null) { content_er_xiaohao_s_slider2_fillarea_fill_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (2)/Fill Area/Fill"); }
            if (content_er_xiaohao_s_slider2_handleslidearea_handle_image == null) { content_er_xiaohao_s_slider2_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (2)/Handle Slide Area/Handle"); }
            if (content_er_xiaohao_s_slider2_image_image == null) { content_er_xiaohao_s_slider2_image_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (2)/Image"); }
            if (content_er_xiaohao_s_slider2_image2_image == null) { content_er_xiaohao_s_slider2_image2_image = UIUtils.Find<Image>(transform, "Content/Er/xiaohao/s/Slider (2)/Image2"); }
            if (content_er_xiaohao_s_slider2_value_text == null) { content_er_xiaohao_s_slider2_value_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider (2)/Value"); }
            if (content_er_xiaohao_s_slider2_value_contentsizefitter == null) { content_er_xiaohao_s_slider2_value_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/xiaohao/s/Slider (2)/Value"); }
            if (content_er_xiaohao_s_slider2_value_add_text == null) { content_er_xiaohao_s_slider2_value_add_text = UIUtils.Find<Text>(transform, "Content/Er/xiaohao/s/Slider (2)/Value/Add"); }
            // The Er teshu, scroll view and UpButton lookups close the list. Each Er Button field
            // found here must be non-null, because AddEvent reads it next.
            if (content_er_teshu_image == null) { content_er_teshu_image = UIUtils.Find<Image>(transform, "Content/Er/teshu"); }
            if (content_er_teshu_text_text == null) { content_er_teshu_text_text = UIUtils.Find<Text>(transform, "Content/Er/teshu/Text"); }
            if (content_er_teshu_bg_image == null) { content_er_teshu_bg_image = UIUtils.Find<Image>(transform, "Content/Er/teshu/bg"); }
            if (content_er_teshu_bg_desc_text == null) { content_er_teshu_bg_desc_text = UIUtils.Find<Text>(transform, "Content/Er/teshu/bg/Desc"); }
            if (content_er_scrollview_scrollrect == null) { content_er_scrollview_scrollrect = UIUtils.Find<ScrollRect>(transform, "Content/Er/ScrollView"); }
            if (content_er_scrollview_viewport_mask == null) { content_er_scrollview_viewport_mask = UIUtils.Find<Mask>(transform, "Content/Er/ScrollView/ViewPort"); }
            if (content_er_scrollview_viewport_image == null) { content_er_scrollview_viewport_image = UIUtils.Find<Image>(transform, "Content/Er/ScrollView/ViewPort"); }
            if (content_er_scrollview_viewport_rectmask2d == null) { content_er_scrollview_viewport_rectmask2d = UIUtils.Find<RectMask2D>(transform, "Content/Er/ScrollView/ViewPort"); }
            if (content_er_scrollview_viewport_content_gridlayoutgroup == null) { content_er_scrollview_viewport_content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "Content/Er/ScrollView/ViewPort/Content"); }
            if (content_er_scrollview_viewport_content_contentsizefitter == null) { content_er_scrollview_viewport_content_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/ScrollView/ViewPort/Content"); }
            if (content_er_scrollview_viewport_content_item_image == null) { content_er_scrollview_viewport_content_item_image = UIUtils.Find<Image>(transform, "Content/Er/ScrollView/ViewPort/Content/Item"); }
            if (content_er_scrollview_viewport_content_item_button == null) { content_er_scrollview_viewport_content_item_button = UIUtils.Find<Button>(transform, "Content/Er/ScrollView/ViewPort/Content/Item"); }
            if (content_er_scrollview_viewport_content_item_uiitemview == null) { content_er_scrollview_viewport_content_item_uiitemview = UIUtils.Find<UIItemView>(transform, "Content/Er/ScrollView/ViewPort/Content/Item"); }
            if (content_er_upbutton_image == null) { content_er_upbutton_image = UIUtils.Find<Image>(transform, "Content/Er/UpButton"); }
            if (content_er_upbutton_button == null) { content_er_upbutton_button = UIUtils.Find<Button>(transform, "Content/Er/UpButton"); }
            if (content_er_upbutton_text_text == null) { content_er_upbutton_text_text = UIUtils.Find<Text>(transform, "Content/Er/UpButton/Text"); }
            if (content_er_upbutton_text_shadow == null) { content_er_upbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Content/Er/UpButton/Text"); }
            if (content_er_upbutton_num_text == null) { content_er_upbutton_num_text = UIUtils.Find<Text>(transform, "Content/Er/UpButton/num"); }
            if (content_er_upbutton_num_shadow == null) { content_er_upbutton_num_shadow = UIUtils.Find<Shadow>(transform, "Content/Er/UpButton/num"); }
            if (content_er_upbutton_num_contentsizefitter == null) { content_er_upbutton_num_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Content/Er/UpButton/num"); }
            if (content_er_upbutton_num_icon_image == null) { content_er_upbutton_num_icon_image = UIUtils.Find<Image>(transform, "Content/Er/UpButton/num/Icon"); }
            if (content_er_upbutton_adicon_image == null) { content_er_upbutton_adicon_image = UIUtils.Find<Image>(transform, "Content/Er/UpButton/AdIcon"); }
            if (content_er_upbutton_full_text == null) { content_er_upbutton_full_text = UIUtils.Find<Text>(transform, "Content/Er/UpButton/Full"); }
            if (content_er_upbutton_full_shadow == null) { content_er_upbutton_full_shadow = UIUtils.Find<Shadow>(transform, "Content/Er/UpButton/Full"); }
            if (content_er_upbutton_lock_image == null) { content_er_upbutton_lock_image = UIUtils.Find<Image>(transform, "Content/Er/UpButton/Lock"); }
        }

        /// <summary>
        /// Registers a click trigger for every Button field, twelve in all, by passing each
        /// button's GameObject and a private handler to UIInterfaceScript.AddClickEventTrigger.
        /// Sliders, the scroll views, the Animator and the UIItemView components get no input
        /// handling here.
        /// </summary>
        private void AddEvent()
        {
            // Reads closebutton_button.gameObject. A Button that neither the inspector nor InitUI
            // supplied makes Awake throw a NullReferenceException here, and the triggers after it
            // are not added.
            UIInterfaceScript.AddClickEventTrigger(closebutton_button.gameObject, OnClosebuttonClicked);
        
            // The three selector buttons follow, each with its own handler.
            UIInterfaceScript.AddClickEventTrigger(btns_gan_button.gameObject, OnBtnsGanClicked);
        
            UIInterfaceScript.AddClickEventTrigger(btns_xian_button.gameObject, OnBtnsXianClicked);
        
            UIInterfaceScript.AddClickEventTrigger(btns_er_button.gameObject, OnBtnsErClicked);
        
            // The Item in the Gan scroll view, whose handler forwards to
            // contentGanScrollviewViewportContentItemClickedCallback.
            UIInterfaceScript.AddClickEventTrigger(content_gan_scrollview_viewport_content_item_button.gameObject, OnContentGanScrollviewViewportContentItemClicked);
        

            UIInterfaceScript.AddClickEventTrigger(content_gan_upbutton_button.gameObject, OnContentGanUpbuttonClicked);
        

            // Reset and AdRepair triggers are registered for Gan only, matching the fields that
            // exist only in that section.
            UIInterfaceScript.AddClickEventTrigger(content_gan_resetbutton_button.gameObject, OnContentGanResetbuttonClicked);
        

            UIInterfaceScript.AddClickEventTrigger(content_gan_adrepairbutton_button.gameObject, OnContentGanAdrepairbuttonClicked);
        

            // Xian registrations: the Item and UpButton.
            UIInterfaceScript.AddClickEventTrigger(content_xian_scrollview_viewport_content_item_button.gameObject, OnContentXianScrollviewViewportContentItemClicked);
        

            UIInterfaceScript.AddClickEventTrigger(content_xian_upbutton_button.gameObject, OnContentXianUpbuttonClicked);
        

            // The Er registrations mirror Xian's.
            UIInterfaceScript.AddClickEventTrigger(content_er_scrollview_viewport_content_item_button.gameObject, OnContentErScrollviewViewportContentItemClicked);
        

            UIInterfaceScript.AddClickEventTrigger(content_er_upbutton_button.gameObject, OnContentErUpbuttonClicked);
        }
    
        /// <summary>
        /// Handler pattern shared by all twelve: read the callback field at click time, invoke it
        /// with the GameObject received, and do nothing if it is null. Because the field is read on
        /// each click, reassigning it after Awake changes what later clicks call, and clearing it
        /// to null silences the button while the trigger stays registered.
        /// </summary>
        private void OnClosebuttonClicked(GameObject go)
        {
            // The null check skips the click when no listener is assigned; invoking a null
            // delegate would throw a NullReferenceException inside the click dispatch.
            if (closebuttonClickedCallback != null)
            {
                    closebuttonClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Gan selector clicks. It does not change which Content section is visible.
        /// </summary>
        private void OnBtnsGanClicked(GameObject go)
        {
            if (btnsGanClickedCallback != null)
            {
                    btnsGanClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Xian selector clicks, passing the GameObject through unchanged.
        /// </summary>
        private void OnBtnsXianClicked(GameObject go)
        {
            if (btnsXianClickedCallback != null)
            {
                    btnsXianClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Er selector clicks, passing the GameObject through unchanged.
        /// </summary>
        private void OnBtnsErClicked(GameObject go)
        {
            if (btnsErClickedCallback != null)
            {
                    btnsErClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards clicks on the Gan Item. The GameObject passed along is whatever the trigger
        /// supplied, with no check that it is the Item.
        /// </summary>
        private void OnContentGanScrollviewViewportContentItemClicked(GameObject go)
        {
            if (contentGanScrollviewViewportContentItemClickedCallback != null)
            {
                    contentGanScrollviewViewportContentItemClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Gan UpButton clicks. The Lock, Full and AdIcon children are not consulted, so
        /// the callback decides what a click means in each state.
        /// </summary>
        private void OnContentGanUpbuttonClicked(GameObject go)
        {
            if (contentGanUpbuttonClickedCallback != null)
            {
                    contentGanUpbuttonClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Gan ResetButton clicks. The Lock and AdIcon children are not consulted here
        /// either.
        /// </summary>
        private void OnContentGanResetbuttonClicked(GameObject go)
        {
            if (contentGanResetbuttonClickedCallback != null)
            {
                    contentGanResetbuttonClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards AdRepairButton clicks. The Loading, TextCD and Lock children are not consulted,
        /// so the callback decides what a click does while they are shown.
        /// </summary>
        private void OnContentGanAdrepairbuttonClicked(GameObject go)
        {
            if (contentGanAdrepairbuttonClickedCallback != null)
            {
                    contentGanAdrepairbuttonClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards clicks on the Xian Item to its callback.
        /// </summary>
        private void OnContentXianScrollviewViewportContentItemClicked(GameObject go)
        {
            if (contentXianScrollviewViewportContentItemClickedCallback != null)
            {
                    contentXianScrollviewViewportContentItemClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Xian UpButton clicks to its callback.
        /// </summary>
        private void OnContentXianUpbuttonClicked(GameObject go)
        {
            if (contentXianUpbuttonClickedCallback != null)
            {
                    contentXianUpbuttonClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards clicks on the Er Item to its callback.
        /// </summary>
        private void OnContentErScrollviewViewportContentItemClicked(GameObject go)
        {
            if (contentErScrollviewViewportContentItemClickedCallback != null)
            {
                    contentErScrollviewViewportContentItemClickedCallback(go);
            }
        }
    
        /// <summary>
        /// Forwards Er UpButton clicks, the last of the twelve handlers registered in AddEvent.
        /// </summary>
        private void OnContentErUpbuttonClicked(GameObject go)
        {
            if (contentErUpbuttonClickedCallback != null)
            {
                    contentErUpbuttonClickedCallback(go);
            }
        }
    
    }
}
