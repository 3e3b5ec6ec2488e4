/*
 * Caches references to the widgets of a collection screen and turns clicks on six of its buttons
 * into public callbacks. The parts are a background, a title, a close button, a vertical scroll
 * list of four category items that each hold one fish item button, a "total" slider row, and a
 * "Detail" panel with its own close button and a grid of four icons with paired texts. Awake runs
 * InitUI, then AddEvent. InitUI fills any reference the Inspector left empty by searching child
 * paths under this transform. AddEvent then needs the button references, and binds each one to a
 * private handler that forwards the clicked GameObject to the matching Action field, if one is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    /// <summary>
    /// View component for the collection screen. It holds no data model and no logic beyond lookup
    /// and click forwarding. Other code fills the widgets through the public fields and reacts to
    /// clicks by assigning the Action fields.
    /// </summary>
    public class UICollectUIView : UIViewBase
    {
        /// <summary>
        /// Both root references come from this component's own GameObject rather than from a child
        /// path. image is the Image next to this script, and uicollectuiview is whatever
        /// UICollectUIView GetComponent returns from that same object.
        /// </summary>
        [SerializeField]
        public Image image;
        [SerializeField]
        public UICollectUIView uicollectuiview;
        /// <summary>
        /// Full-screen RawImage on the child "Back". It is resolved by path in InitUI unless the
        /// Inspector already set it.
        /// </summary>
        [SerializeField]
        public RawImage back_rawimage;
        /// <summary>
        /// Background panel "Bg" and its child "Bg/Image". The last field in this group is resolved
        /// from the same path as the one before it.
        /// </summary>
        [SerializeField]
        public Image bg_image;
        [SerializeField]
        public Image bg_image_image;
        [SerializeField]
        public Image bg_image_image6;
        /// <summary>
        /// text_text and text_shadow are two different component types on the single child "Text",
        /// so changing the title's string and its drop shadow touch the same GameObject.
        /// </summary>
        [SerializeField]
        public Text text_text;
        [SerializeField]
        public Shadow text_shadow;
        /// <summary>
        /// The close button "CloseButton" is split into its Image, its Button, and its child Text
        /// and Image. Only the Button field is used by AddEvent, and it must be non-null by then.
        /// </summary>
        [SerializeField]
        public Image closebutton_image;
        [SerializeField]
        public Button closebutton_button;
        [SerializeField]
        public Text closebutton_text_text;
        [SerializeField]
        public Image closebutton_image_image;
        /// <summary>
        /// Outer scroll list "ScrollView2". The viewport carries a Mask, an Image and a RectMask2D
        /// on one object. The Content object pairs a ContentSizeFitter with a VerticalLayoutGroup,
        /// so the content grows to fit the stacked category items.
        /// </summary>
        [SerializeField]
        public ScrollRect scrollview2_scrollrect;
        [SerializeField]
        public Mask scrollview2_viewport_mask;
        [SerializeField]
        public Image scrollview2_viewport_image;
        [SerializeField]
        public RectMask2D scrollview2_viewport_rectmask2d;
        [SerializeField]
        public ContentSizeFitter scrollview2_viewport_content_contentsizefitter;
        [SerializeField]
        public VerticalLayoutGroup scrollview2_viewport_content_verticallayoutgroup;
        /// <summary>
        /// First category block, "Content/CategoryItem". It also sizes itself with a fitter and a
        /// vertical layout, and exposes its UICategoryItemView script for callers that populate it.
        /// </summary>
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem_image;
        [SerializeField]
        public ContentSizeFitter scrollview2_viewport_content_categoryitem_contentsizefitter;
        [SerializeField]
        public VerticalLayoutGroup scrollview2_viewport_content_categoryitem_verticallayoutgroup;
        [SerializeField]
        public UICategoryItemView scrollview2_viewport_content_categoryitem_uicategoryitemview;
        /// <summary>
        /// The single FishItem inside the first category. Its Button is the click source bound in
        /// AddEvent, and UIFishItemView is the per-fish view component on the same object.
        /// </summary>
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem_content_fishitem_image;
        [SerializeField]
        public Button scrollview2_viewport_content_categoryitem_content_fishitem_button;
        [SerializeField]
        public UIFishItemView scrollview2_viewport_content_categoryitem_content_fishitem_uifishitemview;
        /// <summary>
        /// Second category block, built like the first but under "CategoryItem2". Its FishItem
        /// button feeds the Categoryitem2 callback.
        /// </summary>
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem2_image;
        [SerializeField]
        public ContentSizeFitter scrollview2_viewport_content_categoryitem2_contentsizefitter;
        [SerializeField]
        public VerticalLayoutGroup scrollview2_viewport_content_categoryitem2_verticallayoutgroup;
        [SerializeField]
        public UICategoryItemView scrollview2_viewport_content_categoryitem2_uicategoryitemview;
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem2_content_fishitem_image;
        [SerializeField]
        public Button scrollview2_viewport_content_categoryitem2_content_fishitem_button;
        [SerializeField]
        public UIFishItemView scrollview2_viewport_content_categoryitem2_content_fishitem_uifishitemview;
        /// <summary>
        /// Third category block under "CategoryItem3", with the same field layout. Its FishItem
        /// button feeds the Categoryitem3 callback.
        /// </summary>
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem3_image;
        [SerializeField]
        public ContentSizeFitter scrollview2_viewport_content_categoryitem3_contentsizefitter;
        [SerializeField]
        public VerticalLayoutGroup scrollview2_viewport_content_categoryitem3_verticallayoutgroup;
        [SerializeField]
        public UICategoryItemView scrollview2_viewport_content_categoryitem3_uicategoryitemview;
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem3_content_fishitem_image;
        [SerializeField]
        public Button scrollview2_viewport_content_categoryitem3_content_fishitem_button;
        [SerializeField]
        public UIFishItemView scrollview2_viewport_content_categoryitem3_content_fishitem_uifishitemview;
        /// <summary>
        /// Fourth category block under "CategoryItem4", with the same field layout. Its FishItem
        /// button feeds the Categoryitem4 callback.
        /// </summary>
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem4_image;
        [SerializeField]
        public ContentSizeFitter scrollview2_viewport_content_categoryitem4_contentsizefitter;
        [SerializeField]
        public VerticalLayoutGroup scrollview2_viewport_content_categoryitem4_verticallayoutgroup;
        [SerializeField]
        public UICategoryItemView scrollview2_viewport_content_categoryitem4_uicategoryitemview;
        [SerializeField]
        public Image scrollview2_viewport_content_categoryitem4_content_fishitem_image;
        [SerializeField]
        public Button scrollview2_viewport_content_categoryitem4_content_fishitem_button;
        [SerializeField]
        public UIFishItemView scrollview2_viewport_content_categoryitem4_content_fishitem_uifishitemview;
        /// <summary>
        /// The "total" row, made of a panel Image and an "Icon" Image, followed by a Slider and its
        /// parts.
        /// </summary>
        [SerializeField]
        public Image total_image;
        [SerializeField]
        public Image total_icon_image;
        /// <summary>
        /// Slider "total/Slider" with its standard Background, Fill and Handle images, plus a
        /// "Value" Text child. This class only caches these references and never reads or writes
        /// the slider's value.
        /// </summary>
        [SerializeField]
        public Slider total_slider_slider;
        [SerializeField]
        public Image total_slider_background_image;
        [SerializeField]
        public Image total_slider_fillarea_fill_image;
        [SerializeField]
        public Image total_slider_handleslidearea_handle_image;
        [SerializeField]
        public Text total_slider_value_text;
        /// <summary>
        /// The "Detail" panel is a chain of nested Images, four levels deep under "Detail/Image".
        /// The last field in this group is resolved from the same path as the one before it.
        /// </summary>
        [SerializeField]
        public Image detail_image;
        [SerializeField]
        public Image detail_image_image;
        [SerializeField]
        public Image detail_image_image_image;
        [SerializeField]
        public Image detail_image_image_image_image;
        [SerializeField]
        public Image detail_image_image_image_image58;
        /// <summary>
        /// Detail title: Text and Shadow are two components found on the same "Detail/Text" object.
        /// </summary>
        [SerializeField]
        public Text detail_text_text;
        [SerializeField]
        public Shadow detail_text_shadow;
        /// <summary>
        /// RawImage inside the detail panel. It is separate from the root-level "Back" RawImage.
        /// </summary>
        [SerializeField]
        public RawImage detail_rawimage_rawimage;
        /// <summary>
        /// The detail panel's own close button. Its Button is bound to
        /// detailClosebuttonClickedCallback, independent of the main close button.
        /// </summary>
        [SerializeField]
        public Image detail_closebutton_image;
        [SerializeField]
        public Button detail_closebutton_button;
        [SerializeField]
        public Text detail_closebutton_text_text;
        [SerializeField]
        public Image detail_closebutton_image_image;
        /// <summary>
        /// Detail scroll view. Its content uses a GridLayoutGroup with a ContentSizeFitter, so
        /// icons and texts are arranged in grid cells whose order follows the children's sibling
        /// order.
        /// </summary>
        [SerializeField]
        public ScrollRect detail_scrollview_scrollrect;
        [SerializeField]
        public Mask detail_scrollview_viewport_mask;
        [SerializeField]
        public Image detail_scrollview_viewport_image;
        [SerializeField]
        public RectMask2D detail_scrollview_viewport_rectmask2d;
        [SerializeField]
        public GridLayoutGroup detail_scrollview_viewport_content_gridlayoutgroup;
        [SerializeField]
        public ContentSizeFitter detail_scrollview_viewport_content_contentsizefitter;
        /// <summary>
        /// Four fixed icon slots in the detail grid, found by the names Icon, Icon2, Icon3 and
        /// Icon4.
        /// </summary>
        [SerializeField]
        public Image detail_scrollview_viewport_content_icon_image;
        [SerializeField]
        public Image detail_scrollview_viewport_content_icon2_image;
        [SerializeField]
        public Image detail_scrollview_viewport_content_icon3_image;
        [SerializeField]
        public Image detail_scrollview_viewport_content_icon4_image;
        /// <summary>
        /// Four "Text" labels and four "V" texts in the detail grid, found by name. Each group is
        /// numbered with a different scheme: Text, Text2 to Text4, and V1 to V4.
        /// </summary>
        [SerializeField]
        public Text detail_scrollview_viewport_content_text_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_text2_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_text3_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_text4_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_v1_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_v2_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_v3_text;
        [SerializeField]
        public Text detail_scrollview_viewport_content_v4_text;

        /// <summary>
        /// Public hooks assigned by the owner of this view. Each one is invoked with the GameObject
        /// that AddClickEventTrigger hands to the handler. Assigning with = replaces any earlier
        /// handler, while += chains several.
        /// </summary>
        public Action<GameObject> closebuttonClickedCallback;
        /// <summary>
        /// One callback per category's FishItem button, numbered to match CategoryItem,
        /// CategoryItem2, CategoryItem3 and CategoryItem4. With only one FishItem per category, the
        /// callback alone identifies which category was clicked.
        /// </summary>
        public Action<GameObject> scrollview2ViewportContentCategoryitemContentFishitemClickedCallback;
        public Action<GameObject> scrollview2ViewportContentCategoryitem2ContentFishitemClickedCallback;
        public Action<GameObject> scrollview2ViewportContentCategoryitem3ContentFishitemClickedCallback;
        public Action<GameObject> scrollview2ViewportContentCategoryitem4ContentFishitemClickedCallback;
        /// <summary>
        /// Fired by the close button inside the Detail panel, separate from
        /// closebuttonClickedCallback for the outer close button.
        /// </summary>
        public Action<GameObject> detailClosebuttonClickedCallback;

        /// <summary>
        /// Unity calls Awake once per instance, when the object is first activated. Lookup and
        /// binding therefore happen before any Start and before a caller can normally assign the
        /// Action fields, which are read only at click time, not at bind time.
        /// </summary>
        void Awake()
        {
            // InitUI must run first, because AddEvent reads .gameObject from four button fields,
            // and any that are still null would throw there.
            InitUI();
            AddEvent();
        }

        /// <summary>
        /// Resolves each reference that is still empty. Unity's overloaded == treats an unassigned
        /// or destroyed serialized reference as null, so Inspector assignments are kept and the
        /// path lookup is only a fallback. Paths are relative to this transform and must match
        /// child names exactly, including spaces and case. For example, if closebutton_button is
        /// left blank in the prefab, it is filled from the child "CloseButton".
        /// </summary>
        private void InitUI()
        {
            // Root Image comes from this object itself through GetComponent, not from a child
            // path.
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            // Self-reference lookup on the same GameObject. It returns the first UICollectUIView
            // component attached there.
            if (uicollectuiview == null)
            {
                uicollectuiview = transform.GetComponent<UICollectUIView>();
            }
            // "Back" is a direct child of this transform.
            if (back_rawimage == null)
            {
                back_rawimage = UIUtils.Find<RawImage>(transform, "Back");
            }
            if (bg_image == null)
            {
                bg_image = UIUtils.Find<Image>(transform, "Bg");
            }
            // Nested paths use "/" to walk down the hierarchy: "Bg/Image" is the child Image under
            // Bg.
            if (bg_image_image == null)
            {
                bg_image_image = UIUtils.Find<Image>(transform, "Bg/Image");
            }
            // Same path as bg_image_image, so when both fields are empty they end up holding the
            // Image on the same "Bg/Image" object.
            if (bg_image_image6 == null)
            {
                bg_image_image6 = UIUtils.Find<Image>(transform, "Bg/Image");
            }
            // The title Text and its Shadow are both read from the single child "Text". Requesting
            // two types from one path gives two components of one object.
            if (text_text == null)
            {
                text_text = UIUtils.Find<Text>(transform, "Text");
            }
            if (text_shadow == null)
            {
                text_shadow = UIUtils.Find<Shadow>(transform, "Text");
            }
            if (closebutton_image == null)
            {
                closebutton_image = UIUtils.Find<Image>(transform, "CloseButton");
            }
            // The Button found here is dereferenced in AddEvent, so a missing "CloseButton" child
            // with no Inspector value makes Awake throw before the other click bindings are made.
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
            // From here down, every lookup under the outer list starts from "ScrollView2".
            // Renaming that child in the prefab breaks all of these lookups that the Inspector did
            // not already fill.
            if (scrollview2_scrollrect == null)
            {
                scrollview2_scrollrect = UIUtils.Find<ScrollRect>(transform, "ScrollView2");
            }
            // The viewport resolves three component types from the one "ScrollView2/ViewPort"
            // object: Mask, Image and RectMask2D.
            if (scrollview2_viewport_mask == null)
            {
                scrollview2_viewport_mask = UIUtils.Find<Mask>(transform, "ScrollView2/ViewPort");
            }
            if (scrollview2_viewport_image == null)
            {
                scrollview2_viewport_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort");
            }
            if (scrollview2_viewport_rectmask2d == null)
            {
                scrollview2_viewport_rectmask2d = UIUtils.Find<RectMask2D>(transform, "ScrollView2/ViewPort");
            }
            // List content: the fitter and the vertical layout come from the same "Content"
            // object.
            if (scrollview2_viewport_content_contentsizefitter == null)
            {
                scrollview2_viewport_content_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "ScrollView2/ViewPort/Content");
            }
            if (scrollview2_viewport_content_verticallayoutgroup == null)
            {
                scrollview2_viewport_content_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "ScrollView2/ViewPort/Content");
            }
            // First category: its Image, fitter, layout and UICategoryItemView all come from
            // "Content/CategoryItem".
            if (scrollview2_viewport_content_categoryitem_image == null)
            {
                scrollview2_viewport_content_categoryitem_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem");
            }
            if (scrollview2_viewport_content_categoryitem_contentsizefitter == null)
            {
                scrollview2_viewport_content_categoryitem_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "ScrollView2/ViewPort/Content/CategoryItem");
            }
            if (scrollview2_viewport_content_categoryitem_verticallayoutgroup == null)
            {
                scrollview2_viewport_content_categoryitem_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "ScrollView2/ViewPort/Content/CategoryItem");
            }
            if (scrollview2_viewport_content_categoryitem_uicategoryitemview == null)
            {
                scrollview2_viewport_content_categoryitem_uicategoryitemview = UIUtils.Find<UICategoryItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem");
            }
            // The FishItem sits under the category's own "Content" child, giving the path
            // "CategoryItem/Content/FishItem". Its Button is bound in AddEvent.
            if (scrollview2_viewport_content_categoryitem_content_fishitem_image == null)
            {
                scrollview2_viewport_content_categoryitem_content_fishitem_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem_content_fishitem_button == null)
            {
                scrollview2_viewport_content_categoryitem_content_fishitem_button = UIUtils.Find<Button>(transform, "ScrollView2/ViewPort/Content/CategoryItem/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem_content_fishitem_uifishitemview == null)
            {
                scrollview2_viewport_content_categoryitem_content_fishitem_uifishitemview = UIUtils.Find<UIFishItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem/Content/FishItem");
            }
            // Second category, resolved the same way from "CategoryItem2". Its nested FishItem
            // button is also required by AddEvent.
            if (scrollview2_viewport_content_categoryitem2_image == null)
            {
                scrollview2_viewport_content_categoryitem2_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem2");
            }
            if (scrollview2_viewport_content_categoryitem2_contentsizefitter == null)
            {
                scrollview2_viewport_content_categoryitem2_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "ScrollView2/ViewPort/Content/CategoryItem2");
            }
            if (scrollview2_viewport_content_categoryitem2_verticallayoutgroup == null)
            {
                scrollview2_viewport_content_categoryitem2_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "ScrollView2/ViewPort/Content/CategoryItem2");
            }
            if (scrollview2_viewport_content_categoryitem2_uicategoryitemview == null)
            {
                scrollview2_viewport_content_categoryitem2_uicategoryitemview = UIUtils.Find<UICategoryItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem2");
            }
            if (scrollview2_viewport_content_categoryitem2_content_fishitem_image == null)
            {
                scrollview2_viewport_content_categoryitem2_content_fishitem_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem2/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem2_content_fishitem_button == null)
            {
                scrollview2_viewport_content_categoryitem2_content_fishitem_button = UIUtils.Find<Button>(transform, "ScrollView2/ViewPort/Content/CategoryItem2/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem2_content_fishitem_uifishitemview == null)
            {
                scrollview2_viewport_content_categoryitem2_content_fishitem_uifishitemview = UIUtils.Find<UIFishItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem2/Content/FishItem");
            }
            // Third category, resolved from "CategoryItem3". Its FishItem button is required by
            // AddEvent as well.
            if (scrollview2_viewport_content_categoryitem3_image == null)
            {
                scrollview2_viewport_content_categoryitem3_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem3");
            }
            if (scrollview2_viewport_content_categoryitem3_contentsizefitter == null)
            {
                scrollview2_viewport_content_categoryitem3_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "ScrollView2/ViewPort/Content/CategoryItem3");
            }
            if (scrollview2_viewport_content_categoryitem3_verticallayoutgroup == null)
            {
                scrollview2_viewport_content_categoryitem3_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "ScrollView2/ViewPort/Content/CategoryItem3");
            }
            if (scrollview2_viewport_content_categoryitem3_uicategoryitemview == null)
            {
                scrollview2_viewport_content_categoryitem3_uicategoryitemview = UIUtils.Find<UICategoryItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem3");
            }
            if (scrollview2_viewport_content_categoryitem3_content_fishitem_image == null)
            {
                scrollview2_viewport_content_categoryitem3_content_fishitem_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem3/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem3_content_fishitem_button == null)
            {
                scrollview2_viewport_content_categoryitem3_content_fishitem_button = UIUtils.Find<Button>(transform, "ScrollView2/ViewPort/Content/CategoryItem3/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem3_content_fishitem_uifishitemview == null)
            {
                scrollview2_viewport_content_categoryitem3_content_fishitem_uifishitemview = UIUtils.Find<UIFishItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem3/Content/FishItem");
            }
            // Fourth category, resolved from "CategoryItem4". Its FishItem button is the last list
            // button bound in AddEvent.
            if (scrollview2_viewport_content_categoryitem4_image == null)
            {
                scrollview2_viewport_content_categoryitem4_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem4");
            }
            if (scrollview2_viewport_content_categoryitem4_contentsizefitter == null)
            {
                scrollview2_viewport_content_categoryitem4_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "ScrollView2/ViewPort/Content/CategoryItem4");
            }
            if (scrollview2_viewport_content_categoryitem4_verticallayoutgroup == null)
            {
                scrollview2_viewport_content_categoryitem4_verticallayoutgroup = UIUtils.Find<VerticalLayoutGroup>(transform, "ScrollView2/ViewPort/Content/CategoryItem4");
            }
            if (scrollview2_viewport_content_categoryitem4_uicategoryitemview == null)
            {
                scrollview2_viewport_content_categoryitem4_uicategoryitemview = UIUtils.Find<UICategoryItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem4");
            }
            if (scrollview2_viewport_content_categoryitem4_content_fishitem_image == null)
            {
                scrollview2_viewport_content_categoryitem4_content_fishitem_image = UIUtils.Find<Image>(transform, "ScrollView2/ViewPort/Content/CategoryItem4/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem4_content_fishitem_button == null)
            {
                scrollview2_viewport_content_categoryitem4_content_fishitem_button = UIUtils.Find<Button>(transform, "ScrollView2/ViewPort/Content/CategoryItem4/Content/FishItem");
            }
            if (scrollview2_viewport_content_categoryitem4_content_fishitem_uifishitemview == null)
            {
                scrollview2_viewport_content_categoryitem4_content_fishitem_uifishitemview = UIUtils.Find<UIFishItemView>(transform, "ScrollView2/ViewPort/Content/CategoryItem4/Content/FishItem");
            }
            // The total row is looked up under a lowercase "total" child. Because matching is
            // exact, a child named "Total" would not be found.
            if (total_image == null)
            {
                total_image = UIUtils.Find<Image>(transform, "total");
            }
            if (total_icon_image == null)
            {
                total_icon_image = UIUtils.Find<Image>(transform, "total/Icon");
            }
            if (total_slider_slider == null)
            {
                total_slider_slider = UIUtils.Find<Slider>(transform, "total/Slider");
            }
            if (total_slider_background_image == null)
            {
                total_slider_background_image = UIUtils.Find<Image>(transform, "total/Slider/Background");
            }
            if (total_slider_fillarea_fill_image == null)
            {
                // The slider sub-paths contain spaces ("Fill Area", "Handle Slide Area"), so they
                // must match the hierarchy names with those spaces.
                total_slider_fillarea_fill_image = UIUtils.Find<Image>(transform, "total/Slider/Fill Area/Fill");
            }
            if (total_slider_handleslidearea_handle_image == null)
            {
                total_slider_handleslidearea_handle_image = UIUtils.Find<Image>(transform, "total/Slider/Handle Slide Area/Handle");
            }
            if (total_slider_value_text == null)
            {
                total_slider_value_text = UIUtils.Find<Text>(transform, "total/Slider/Value");
            }
            // From here down, every detail lookup starts at "Detail", including the nested Image
            // chain.
            if (detail_image == null)
            {
                detail_image = UIUtils.Find<Image>(transform, "Detail");
            }
            if (detail_image_image == null)
            {
                detail_image_image = UIUtils.Find<Image>(transform, "Detail/Image");
            }
            if (detail_image_image_image == null)
            {
                detail_image_image_image = UIUtils.Find<Image>(transform, "Detail/Image/Image");
            }
            if (detail_image_image_image_image == null)
            {
                detail_image_image_image_image = UIUtils.Find<Image>(transform, "Detail/Image/Image/Image");
            }
            // Same path as detail_image_image_image_image, so when both are empty they receive the
            // Image on the same deepest "Detail/Image/Image/Image" object.
            if (detail_image_image_image_image58 == null)
            {
                detail_image_image_image_image58 = UIUtils.Find<Image>(transform, "Detail/Image/Image/Image");
            }
            // Detail title Text and Shadow both come from the single "Detail/Text" object.
            if (detail_text_text == null)
            {
                detail_text_text = UIUtils.Find<Text>(transform, "Detail/Text");
            }
            if (detail_text_shadow == null)
            {
                detail_text_shadow = UIUtils.Find<Shadow>(transform, "Detail/Text");
            }
            if (detail_rawimage_rawimage == null)
            {
                detail_rawimage_rawimage = UIUtils.Find<RawImage>(transform, "Detail/RawImage");
            }
            if (detail_closebutton_image == null)
            {
                detail_closebutton_image = UIUtils.Find<Image>(transform, "Detail/CloseButton");
            }
            // The detail close Button is dereferenced by the last line of AddEvent, so it must
            // resolve here or come from the Inspector.
            if (detail_closebutton_button == null)
            {
                detail_closebutton_button = UIUtils.Find<Button>(transform, "Detail/CloseButton");
            }
            if (detail_closebutton_text_text == null)
            {
                detail_closebutton_text_text = UIUtils.Find<Text>(transform, "Detail/CloseButton/Text");
            }
            if (detail_closebutton_image_image == null)
            {
                detail_closebutton_image_image = UIUtils.Find<Image>(transform, "Detail/CloseButton/Image");
            }
            // Detail scroll view: the ScrollRect sits on "Detail/ScrollView", and its viewport
            // again carries a Mask, an Image and a RectMask2D.
            if (detail_scrollview_scrollrect == null)
            {
                detail_scrollview_scrollrect = UIUtils.Find<ScrollRect>(transform, "Detail/ScrollView");
            }
            if (detail_scrollview_viewport_mask == null)
            {
                detail_scrollview_viewport_mask = UIUtils.Find<Mask>(transform, "Detail/ScrollView/ViewPort");
            }
            if (detail_scrollview_viewport_image == null)
            {
                detail_scrollview_viewport_image = UIUtils.Find<Image>(transform, "Detail/ScrollView/ViewPort");
            }
            if (detail_scrollview_viewport_rectmask2d == null)
            {
                detail_scrollview_viewport_rectmask2d = UIUtils.Find<RectMask2D>(transform, "Detail/ScrollView/ViewPort");
            }
            // The grid layout and size fitter on the detail content decide where the icons and
            // texts below are placed.
            if (detail_scrollview_viewport_content_gridlayoutgroup == null)
            {
                detail_scrollview_viewport_content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "Detail/ScrollView/ViewPort/Content");
            }
            if (detail_scrollview_viewport_content_contentsizefitter == null)
            {
                detail_scrollview_viewport_content_contentsizefitter = UIUtils.Find<ContentSizeFitter>(transform, "Detail/ScrollView/ViewPort/Content");
            }
            // The four detail icons are found by name under "Content". The first one has no number
            // suffix.
            if (detail_scrollview_viewport_content_icon_image == null)
            {
                detail_scrollview_viewport_content_icon_image = UIUtils.Find<Image>(transform, "Detail/ScrollView/ViewPort/Content/Icon");
            }
            if (detail_scrollview_viewport_content_icon2_image == null)
            {
                detail_scrollview_viewport_content_icon2_image = UIUtils.Find<Image>(transform, "Detail/ScrollView/ViewPort/Content/Icon2");
            }
            if (detail_scrollview_viewport_content_icon3_image == null)
            {
                detail_scrollview_viewport_content_icon3_image = UIUtils.Find<Image>(transform, "Detail/ScrollView/ViewPort/Content/Icon3");
            }
            if (detail_scrollview_viewport_content_icon4_image == null)
            {
                detail_scrollview_viewport_content_icon4_image = UIUtils.Find<Image>(transform, "Detail/ScrollView/ViewPort/Content/Icon4");
            }
            // Label texts under the detail content: "Text" has no suffix, followed by "Text2" to
            // "Text4".
            if (detail_scrollview_viewport_content_text_text == null)
            {
                detail_scrollview_viewport_content_text_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/Text");
            }
            if (detail_scrollview_viewport_content_text2_text == null)
            {
                detail_scrollview_viewport_content_text2_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/Text2");
            }
            if (detail_scrollview_viewport_content_text3_text == null)
            {
                detail_scrollview_viewport_content_text3_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/Text3");
            }
            if (detail_scrollview_viewport_content_text4_text == null)
            {
                detail_scrollview_viewport_content_text4_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/Text4");
            }
            // Value texts "V1" to "V4" start numbering at 1, unlike the Icon and Text series.
            if (detail_scrollview_viewport_content_v1_text == null)
            {
                detail_scrollview_viewport_content_v1_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/V1");
            }
            if (detail_scrollview_viewport_content_v2_text == null)
            {
                detail_scrollview_viewport_content_v2_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/V2");
            }
            if (detail_scrollview_viewport_content_v3_text == null)
            {
                detail_scrollview_viewport_content_v3_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/V3");
            }
            if (detail_scrollview_viewport_content_v4_text == null)
            {
                detail_scrollview_viewport_content_v4_text = UIUtils.Find<Text>(transform, "Detail/ScrollView/ViewPort/Content/V4");
            }
        }

        /// <summary>
        /// Binds click handling for the six buttons, in this order: main close, four FishItems,
        /// then detail close. Each call receives the button's GameObject, not the Button component.
        /// If a button field is null, reading .gameObject throws and every binding after it is
        /// skipped. Awake calls this method once. Calling it again would make one more
        /// AddClickEventTrigger call per button, with whatever effect that has.
        /// </summary>
        private void AddEvent()
        {
            // The main close button goes first, so a missing CloseButton stops all the bindings
            // after it.
            UIInterfaceScript.AddClickEventTrigger(closebutton_button.gameObject, OnClosebuttonClicked);
            // The FishItem button of each category gets its own handler, which keeps the four list
            // clicks apart even though every handler has the same signature.
            UIInterfaceScript.AddClickEventTrigger(scrollview2_viewport_content_categoryitem_content_fishitem_button.gameObject, OnScrollview2ViewportContentCategoryitemContentFishitemClicked);
            UIInterfaceScript.AddClickEventTrigger(scrollview2_viewport_content_categoryitem2_content_fishitem_button.gameObject, OnScrollview2ViewportContentCategoryitem2ContentFishitemClicked);
            UIInterfaceScript.AddClickEventTrigger(scrollview2_viewport_content_categoryitem3_content_fishitem_button.gameObject, OnScrollview2ViewportContentCategoryitem3ContentFishitemClicked);
            UIInterfaceScript.AddClickEventTrigger(scrollview2_viewport_content_categoryitem4_content_fishitem_button.gameObject, OnScrollview2ViewportContentCategoryitem4ContentFishitemClicked);
            // Last binding, for the Detail panel's close button. It runs only if all five earlier
            // button fields resolved.
            UIInterfaceScript.AddClickEventTrigger(detail_closebutton_button.gameObject, OnDetailClosebuttonClicked);
        }

        /// <summary>
        /// Forwards a main close button click to the owner. go is whatever object
        /// AddClickEventTrigger supplies, and is passed on unchanged.
        /// </summary>
        private void OnClosebuttonClicked(GameObject go)
        {
            // With no callback assigned, the click is ignored without error. Because this check
            // happens at click time, the callback can be assigned or replaced any time after
            // Awake.
            if (closebuttonClickedCallback != null)
            {
                closebuttonClickedCallback(go);
            }
        }

        /// <summary>
        /// Forwards a click from the first category's FishItem. It is a no-op while its callback is
        /// null.
        /// </summary>
        private void OnScrollview2ViewportContentCategoryitemContentFishitemClicked(GameObject go)
        {
            if (scrollview2ViewportContentCategoryitemContentFishitemClickedCallback != null)
            {
                scrollview2ViewportContentCategoryitemContentFishitemClickedCallback(go);
            }
        }

        /// <summary>
        /// Same forwarding pattern for the second category's FishItem.
        /// </summary>
        private void OnScrollview2ViewportContentCategoryitem2ContentFishitemClicked(GameObject go)
        {
            if (scrollview2ViewportContentCategoryitem2ContentFishitemClickedCallback != null)
            {
                scrollview2ViewportContentCategoryitem2ContentFishitemClickedCallback(go);
            }
        }

        /// <summary>
        /// Same forwarding pattern for the third category's FishItem.
        /// </summary>
        private void OnScrollview2ViewportContentCategoryitem3ContentFishitemClicked(GameObject go)
        {
            if (scrollview2ViewportContentCategoryitem3ContentFishitemClickedCallback != null)
            {
                scrollview2ViewportContentCategoryitem3ContentFishitemClickedCallback(go);
            }
        }

        /// <summary>
        /// Same forwarding pattern for the fourth category's FishItem.
        /// </summary>
        private void OnScrollview2ViewportContentCategoryitem4ContentFishitemClicked(GameObject go)
        {
            if (scrollview2ViewportContentCategoryitem4ContentFishitemClickedCallback != null)
            {
                scrollview2ViewportContentCategoryitem4ContentFishitemClickedCallback(go);
            }
        }

        /// <summary>
        /// Forwards a click from the Detail panel's close button. It is kept separate from
        /// OnClosebuttonClicked, so the panel and the whole screen can be closed independently.
        /// </summary>
        private void OnDetailClosebuttonClicked(GameObject go)
        {
            // The null check mirrors the other handlers: an unassigned callback means the detail
            // close click has no effect here.
            if (detailClosebuttonClickedCallback != null)
            {
                detailClosebuttonClickedCallback(go);
            }
        }
    }
}
