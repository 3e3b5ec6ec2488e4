/*
 * Caches references to a panel's widgets and exposes its five buttons as optional callbacks. On
 * Awake, InitUI fills each serialized field that is still empty: the root Image and the view
 * itself come from this GameObject, and every other field comes from a path below this transform
 * through UIUtils.Find. AddEvent then hooks the close, start, reset, one-more and hide buttons to
 * private handlers through UIInterfaceScript. Each handler forwards the clicked GameObject to its
 * matching public Action if one is set, so owning code reacts to clicks by assigning those fields
 * instead of touching the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    public class UIWheelUIView : UIViewBase
    {
        /// <summary>
        /// Image on this GameObject itself, found with GetComponent rather than by path.
        /// </summary>
        [SerializeField] public Image image;
        /// <summary>
        /// A UIWheelUIView on the same GameObject, filled by GetComponent, so it holds this very
        /// component when it is the only one there.
        /// </summary>
        [SerializeField] public UIWheelUIView uiwheeluiview;
        /// <summary>
        /// The remaining fields are named after their path below this transform, lower-cased with
        /// slashes and spaces removed, followed by the component type. For example,
        /// closebutton_text_text is the Text on CloseButton/Text. A numeric suffix keeps a name
        /// from repeating, as with bg_image9 for the path Bg next to bg_image for bg.
        /// </summary>
        [SerializeField] public RawImage back_rawimage;
        [SerializeField] public Image bg_image;
        [SerializeField] public Image closebutton_image;
        [SerializeField] public Button closebutton_button;
        [SerializeField] public Text closebutton_text_text;
        [SerializeField] public Image closebutton_image_image;
        [SerializeField] public Image bg_image9;
        [SerializeField] public Image bg_content_image;
        /// <summary>
        /// Each bg_content_N pair points at the same child Bg/content/N, once as its Image and once
        /// as its UIWheelItemView. N runs from 1 to 6.
        /// </summary>
        [SerializeField] public Image bg_content_1_image;
        [SerializeField] public UIWheelItemView bg_content_1_uiwheelitemview;
        [SerializeField] public Image bg_content_2_image;
        [SerializeField] public UIWheelItemView bg_content_2_uiwheelitemview;
        [SerializeField] public Image bg_content_3_image;
        [SerializeField] public UIWheelItemView bg_content_3_uiwheelitemview;
        [SerializeField] public Image bg_content_4_image;
        [SerializeField] public UIWheelItemView bg_content_4_uiwheelitemview;
        [SerializeField] public Image bg_content_5_image;
        [SerializeField] public UIWheelItemView bg_content_5_uiwheelitemview;
        [SerializeField] public Image bg_content_6_image;
        [SerializeField] public UIWheelItemView bg_content_6_uiwheelitemview;
        [SerializeField] public Image bg_startbutton_image;
        /// <summary>
        /// Start button, whose clicks AddEvent forwards to bgStartbuttonClickedCallback.
        /// </summary>
        [SerializeField] public Button bg_startbutton_button;
        [SerializeField] public Text bg_startbutton_text_text;
        /// <summary>
        /// Shadow is the UGUI text effect on the same label as bg_startbutton_text_text; both come
        /// from Bg/StartButton/Text.
        /// </summary>
        [SerializeField] public Shadow bg_startbutton_text_shadow;
        [SerializeField] public Image bg_startbutton_image_image;
        [SerializeField] public Image bg_startbutton_mask_image;
        [SerializeField] public Image image_image;
        [SerializeField] public Image image_image30;
        [SerializeField] public Image value_image;
        /// <summary>
        /// Slider under value. This class only binds it and never reads or writes its value.
        /// </summary>
        [SerializeField] public Slider value_slider_slider;
        [SerializeField] public Image value_slider_background_image;
        [SerializeField] public Image value_slider_fillarea_fill_image;
        [SerializeField] public Image value_slider_handleslidearea_handle_image;
        /// <summary>
        /// Label under value/Value, bound here but never written by this class.
        /// </summary>
        [SerializeField] public Text value_value_text;
        [SerializeField] public Image value_image_image;
        [SerializeField] public Image value_icon_image;
        [SerializeField] public Image resetbutton_image;
        [SerializeField] public Button resetbutton_button;
        [SerializeField] public Text resetbutton_text_text;
        [SerializeField] public Shadow resetbutton_text_shadow;
        [SerializeField] public Image resetbutton_image_image;
        [SerializeField] public Image resetbutton_mask_image;
        /// <summary>
        /// Root Image of the Result subtree, whose icon, texts and two buttons are bound by path
        /// below. This class never changes its visibility.
        /// </summary>
        [SerializeField] public Image result_image;
        [SerializeField] public Image result_bg_image;
        /// <summary>
        /// Three nested children share the name Image, so each field is reached by a longer path:
        /// Result/bg/Image, then /Image, then /Image again.
        /// </summary>
        [SerializeField] public Image result_bg_image_image;
        [SerializeField] public Image result_bg_image_image_image;
        [SerializeField] public Image result_bg_image_image_image_image;
        [SerializeField] public Text result_bg_text_text;
        [SerializeField] public Shadow result_bg_text_shadow;
        [SerializeField] public Image result_icon_image;
        [SerializeField] public Text result_text_text;
        [SerializeField] public Image result_onemorebutton_image;
        [SerializeField] public Button result_onemorebutton_button;
        [SerializeField] public Text result_onemorebutton_text_text;
        [SerializeField] public Shadow result_onemorebutton_text_shadow;
        [SerializeField] public Image result_onemorebutton_icon_image;
        [SerializeField] public Image result_hidebutton_image;
        [SerializeField] public Button result_hidebutton_button;
        [SerializeField] public Text result_hidebutton_text_text;
        [SerializeField] public Shadow result_hidebutton_text_shadow;

        /// <summary>
        /// Unity calls Awake once per instance. InitUI must run first because AddEvent reads
        /// .gameObject from button fields that InitUI may be the one to fill.
        /// </summary>
        void Awake()
        {
            InitUI();
            AddEvent();
        }
        
        #region init
        /// <summary>
        /// A field is looked up only while it compares equal to null, so a reference wired in the
        /// inspector takes precedence over the path lookup. Unity's overloaded == also treats a
        /// destroyed component as null, so such a field is searched for again. Every path is
        /// relative to this transform, not to the scene root.
        /// </summary>
        private void InitUI()
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            if (uiwheeluiview == null)
            {
                uiwheeluiview = transform.GetComponent<UIWheelUIView>();
            }
            if (back_rawimage == null)
            {
                back_rawimage = UIUtils.Find<RawImage>(transform, "Back");
            }
            if (bg_image == null)
            {
                bg_image = UIUtils.Find<Image>(transform, "bg");
            }
            // CloseButton is looked up twice, as Image and as Button, so both fields end up on the
            // one GameObject.
            if (closebutton_image == null)
            {
                closebutton_image = UIUtils.Find<Image>(transform, "CloseButton");
            }
            if (closebutton_button == null)
            {
                closebutton_button = UIUtils.Find<Button>(transform, "CloseButton");
            }
            if (closebutton_text_text == null)
            {
                closebutton_text_text = UIUtils.Find<Text>(transform, "CloseButton/Text");
            }
            if (closebutton_image_image == null)
            {
                closebutton_image_image = UIUtils.Find<Image>(transform, "CloseButton/Image");
            }
            // Bg with a capital letter is the parent of content and StartButton in the paths
            // below. bg_image above uses the lower-case path bg.
            if (bg_image9 == null)
            {
                bg_image9 = UIUtils.Find<Image>(transform, "Bg");
            }
            if (bg_content_image == null)
            {
                bg_content_image = UIUtils.Find<Image>(transform, "Bg/content");
            }
            // Slot lookups come in pairs for N from 1 to 6: first the Image, then the
            // UIWheelItemView on the same child.
            if (bg_content_1_image == null)
            {
                bg_content_1_image = UIUtils.Find<Image>(transform, "Bg/content/1");
            }
            if (bg_content_1_uiwheelitemview == null)
            {
                bg_content_1_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/1");
            }
            if (bg_content_2_image == null)
            {
                bg_content_2_image = UIUtils.Find<Image>(transform, "Bg/content/2");
            }
            if (bg_content_2_uiwheelitemview == null)
            {
                bg_content_2_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/2");
            }
            if (bg_content_3_image == null)
            {
                bg_content_3_image = UIUtils.Find<Image>(transform, "Bg/content/3");
            }
            if (bg_content_3_uiwheelitemview == null)
            {
                bg_content_3_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/3");
            }
            if (bg_content_4_image == null)
            {
                bg_content_4_image = UIUtils.Find<Image>(transform, "Bg/content/4");
            }
            if (bg_content_4_uiwheelitemview == null)
            {
                bg_content_4_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/4");
            }
            if (bg_content_5_image == null)
            {
                bg_content_5_image = UIUtils.Find<Image>(transform, "Bg/content/5");
            }
            if (bg_content_5_uiwheelitemview == null)
            {
                bg_content_5_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/5");
            }
            if (bg_content_6_image == null)
            {
                bg_content_6_image = UIUtils.Find<Image>(transform, "Bg/content/6");
            }
            if (bg_content_6_uiwheelitemview == null)
            {
                bg_content_6_uiwheelitemview = UIUtils.Find<UIWheelItemView>(transform, "Bg/content/6");
            }
            if (bg_startbutton_image == null)
            {
                bg_startbutton_image = UIUtils.Find<Image>(transform, "Bg/StartButton");
            }
            if (bg_startbutton_button == null)
            {
                bg_startbutton_button = UIUtils.Find<Button>(transform, "Bg/StartButton");
            }
            if (bg_startbutton_text_text == null)
            {
                bg_startbutton_text_text = UIUtils.Find<Text>(transform, "Bg/StartButton/Text");
            }
            // The Shadow shares its child with the Text fetched just above.
            if (bg_startbutton_text_shadow == null)
            {
                bg_startbutton_text_shadow = UIUtils.Find<Shadow>(transform, "Bg/StartButton/Text");
            }
            if (bg_startbutton_image_image == null)
            {
                bg_startbutton_image_image = UIUtils.Find<Image>(transform, "Bg/StartButton/Image");
            }
            if (bg_startbutton_mask_image == null)
            {
                bg_startbutton_mask_image = UIUtils.Find<Image>(transform, "Bg/StartButton/Mask");
            }
            if (image_image == null)
            {
                image_image = UIUtils.Find<Image>(transform, "Image");
            }
            // Same path as image_image. Each field is filled on its own, so one may be set in the
            // inspector while the other is looked up here.
            if (image_image30 == null)
            {
                image_image30 = UIUtils.Find<Image>(transform, "Image");
            }
            if (value_image == null)
            {
                value_image = UIUtils.Find<Image>(transform, "value");
            }
            if (value_slider_slider == null)
            {
                value_slider_slider = UIUtils.Find<Slider>(transform, "value/Slider");
            }
            if (value_slider_background_image == null)
            {
                value_slider_background_image = UIUtils.Find<Image>(transform, "value/Slider/Background");
            }
            if (value_slider_fillarea_fill_image == null)
            {
                // Path segments such as Fill Area and Handle Slide Area contain spaces and must
                // match the child names exactly.
                value_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "value/Slider/Fill Area/Fill");
            }
            if (value_slider_handleslidearea_handle_image == null)
            {
                value_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "value/Slider/Handle Slide Area/Handle");
            }
            if (value_value_text == null)
            {
                value_value_text = UIUtils.Find<Text>(transform, "value/Value");
            }
            if (value_image_image == null)
            {
                value_image_image = UIUtils.Find<Image>(transform, "value/Image");
            }
            if (value_icon_image == null)
            {
                value_icon_image = UIUtils.Find<Image>(transform, "value/Icon");
            }
            if (resetbutton_image == null)
            {
                resetbutton_image = UIUtils.Find<Image>(transform, "ResetButton");
            }
            if (resetbutton_button == null)
            {
                resetbutton_button = UIUtils.Find<Button>(transform, "ResetButton");
            }
            if (resetbutton_text_text == null)
            {
                resetbutton_text_text = UIUtils.Find<Text>(transform, "ResetButton/Text");
            }
            if (resetbutton_text_shadow == null)
            {
                resetbutton_text_shadow = UIUtils.Find<Shadow>(transform, "ResetButton/Text");
            }
            if (resetbutton_image_image == null)
            {
                resetbutton_image_image = UIUtils.Find<Image>(transform, "ResetButton/Image");
            }
            if (resetbutton_mask_image == null)
            {
                resetbutton_mask_image = UIUtils.Find<Image>(transform, "ResetButton/Mask");
            }
            // From here on every path starts at Result, the subtree holding the outcome display
            // and its one-more and hide buttons.
            if (result_image == null)
            {
                result_image = UIUtils.Find<Image>(transform, "Result");
            }
            if (result_bg_image == null)
            {
                result_bg_image = UIUtils.Find<Image>(transform, "Result/bg");
            }
            if (result_bg_image_image == null)
            {
                result_bg_image_image = UIUtils.Find<Image>(transform, "Result/bg/Image");
            }
            if (result_bg_image_image_image == null)
            {
                result_bg_image_image_image = UIUtils.Find<Image>(transform, "Result/bg/Image/Image");
            }
            if (result_bg_image_image_image_image == null)
            {
                result_bg_image_image_image_image = UIUtils.Find<Image>(transform, "Result/bg/Image/Image/Image");
            }
            if (result_bg_text_text == null)
            {
                result_bg_text_text = UIUtils.Find<Text>(transform, "Result/bg/Text");
            }
            if (result_bg_text_shadow == null)
            {
                result_bg_text_shadow = UIUtils.Find<Shadow>(transform, "Result/bg/Text");
            }
            if (result_icon_image == null)
            {
                result_icon_image = UIUtils.Find<Image>(transform, "Result/Icon");
            }
            if (result_text_text == null)
            {
                result_text_text = UIUtils.Find<Text>(transform, "Result/Text");
            }
            if (result_onemorebutton_image == null)
            {
                result_onemorebutton_image = UIUtils.Find<Image>(transform, "Result/OneMoreButton");
            }
            if (result_onemorebutton_button == null)
            {
                result_onemorebutton_button = UIUtils.Find<Button>(transform, "Result/OneMoreButton");
            }
            if (result_onemorebutton_text_text == null)
            {
                result_onemorebutton_text_text = UIUtils.Find<Text>(transform, "Result/OneMoreButton/Text");
            }
            if (result_onemorebutton_text_shadow == null)
            {
                result_onemorebutton_text_shadow = UIUtils.Find<Shadow>(transform, "Result/OneMoreButton/Text");
            }
            if (result_onemorebutton_icon_image == null)
            {
                result_onemorebutton_icon_image = UIUtils.Find<Image>(transform, "Result/OneMoreButton/Icon");
            }
            if (result_hidebutton_image == null)
            {
                result_hidebutton_image = UIUtils.Find<Image>(transform, "Result/HideButton");
            }
            if (result_hidebutton_button == null)
            {
                result_hidebutton_button = UIUtils.Find<Button>(transform, "Result/HideButton");
            }
            if (result_hidebutton_text_text == null)
            {
                result_hidebutton_text_text = UIUtils.Find<Text>(transform, "Result/HideButton/Text");
            }
            if (result_hidebutton_text_shadow == null)
            {
                result_hidebutton_text_shadow = UIUtils.Find<Shadow>(transform, "Result/HideButton/Text");
            }
        }
        #endregion

   
        #region Properties
   
        /// <summary>
        /// Public hooks for the five buttons. A plain assignment replaces any earlier handler,
        /// while += chains several handlers on the same field. A field left null makes its button's
        /// click do nothing here.
        /// </summary>
        public System.Action<GameObject> closebuttonClickedCallback;
   
        /// <summary>
        /// Invoked when Bg/StartButton is clicked.
        /// </summary>
        public System.Action<GameObject> bgStartbuttonClickedCallback;
   
        /// <summary>
        /// Invoked when ResetButton is clicked.
        /// </summary>
        public System.Action<GameObject> resetbuttonClickedCallback;
   
        /// <summary>
        /// Invoked when Result/OneMoreButton is clicked.
        /// </summary>
        public System.Action<GameObject> resultOnemorebuttonClickedCallback;
   
        /// <summary>
        /// Invoked when Result/HideButton is clicked.
        /// </summary>
        public System.Action<GameObject> resultHidebuttonClickedCallback;
        #endregion



        #region Events
        /// <summary>
        /// Adds one click trigger per button through UIInterfaceScript, each paired with its
        /// private forwarding handler. Every button field must be non-null by now, since its
        /// .gameObject is read before the call is made. Awake is the only caller shown, so these
        /// triggers are added once per instance.
        /// </summary>
        private void AddEvent()
        {
            UIInterfaceScript.AddClickEventTrigger(closebutton_button.gameObject, OnClosebuttonClicked);
            UIInterfaceScript.AddClickEventTrigger(bg_startbutton_button.gameObject, OnBgStartbuttonClicked);
            UIInterfaceScript.AddClickEventTrigger(resetbutton_button.gameObject, OnResetbuttonClicked);
            UIInterfaceScript.AddClickEventTrigger(result_onemorebutton_button.gameObject, OnResultOnemorebuttonClicked);
            UIInterfaceScript.AddClickEventTrigger(result_hidebutton_button.gameObject, OnResultHidebuttonClicked);
        }
        
   
        /// <summary>
        /// Each handler reads its callback field at click time, so a callback assigned after Awake
        /// is still used. The null check turns a click with no callback into a no-op instead of an
        /// exception. The GameObject passed on is whatever the click trigger supplies.
        /// </summary>
        private void OnClosebuttonClicked( GameObject go)
        {
            if(closebuttonClickedCallback != null)
            {
                closebuttonClickedCallback(go);
            }
        }
        
   
        /// <summary>
        /// Same forwarding for the start button under Bg.
        /// </summary>
        private void OnBgStartbuttonClicked( GameObject go)
        {
            if(bgStartbuttonClickedCallback != null)
            {
                bgStartbuttonClickedCallback(go);
            }
        }
        
   
        /// <summary>
        /// Same forwarding for ResetButton.
        /// </summary>
        private void OnResetbuttonClicked( GameObject go)
        {
            if(resetbuttonClickedCallback != null)
            {
                resetbuttonClickedCallback(go);
            }
        }
        
   
        /// <summary>
        /// Same forwarding for the one-more button inside the Result subtree.
        /// </summary>
        private void OnResultOnemorebuttonClicked( GameObject go)
        {
            if(resultOnemorebuttonClickedCallback != null)
            {
                resultOnemorebuttonClickedCallback(go);
            }
        }
        
   
        /// <summary>
        /// Same forwarding for Result/HideButton. With no callback set, pressing it changes nothing
        /// in this class.
        /// </summary>
        private void OnResultHidebuttonClicked( GameObject go)
        {
            if(resultHidebuttonClickedCallback != null)
            {
                resultHidebuttonClickedCallback(go);
            }
        }
        #endregion

    }
}
