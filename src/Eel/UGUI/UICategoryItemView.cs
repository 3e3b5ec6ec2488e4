using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    /// <summary>
    /// One rarity category of the collection screen: a grid of fish cells under "Content" (its
    /// first child is the cell template) and the category's progress under "Slider".
    /// </summary>
    public class UICategoryItemView : UIViewBase
    {
        [SerializeField] public Image image;
        [SerializeField] public UICategoryItemView uicategoryitemview;
        [SerializeField] public GridLayoutGroup content_gridlayoutgroup;
        [SerializeField] public Slider slider_slider;
        [SerializeField] public Text slider_value_text;

        void Awake()
        {
            InitUI();
            AddEvent();
        }

        #region init
        /// <summary>
        /// Only unassigned fields are looked up, so prefab links take precedence.
        /// </summary>
        private void InitUI()
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            if (uicategoryitemview == null)
            {
                uicategoryitemview = transform.GetComponent<UICategoryItemView>();
            }
            if (content_gridlayoutgroup == null)
            {
                content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "Content");
            }
            if (slider_slider == null)
            {
                slider_slider = UIUtils.Find<Slider>(transform, "Slider");
            }
            if (slider_value_text == null)
            {
                slider_value_text = UIUtils.Find<Text>(transform, "Slider/Value");
            }
        }
        #endregion

        #region Events
        private void AddEvent()
        {
        }
        #endregion
    }
}
