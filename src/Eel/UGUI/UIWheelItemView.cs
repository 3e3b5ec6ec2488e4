/*
 * Binds one wheel entry's parts when the component wakes: its own Image, the Text under Desc and
 * the Image under Icon. A field already assigned in the inspector is kept, and an empty one is
 * filled by GetComponent or by UIUtils.Find on a child path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    public class UIWheelItemView : UIViewBase
    {
        [SerializeField] public Image image;
        [SerializeField] public Text desc_text;
        [SerializeField] public Image icon_image;

        void Awake()
        {
            InitUI();
            AddEvent();
        }
        
        #region init
        /// <summary>
        /// Runs before AddEvent in Awake, so any later handler code can rely on these fields being
        /// set.
        /// </summary>
        private void InitUI()
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            if (desc_text == null)
            {
                desc_text = UIUtils.Find<Text>(transform, "Desc");
            }
            if (icon_image == null)
            {
                icon_image = UIUtils.Find<Image>(transform, "Icon");
            }
        }
        #endregion

   
        #region Events
        /// <summary>
        /// Registers no handlers; Awake still calls it after InitUI.
        /// </summary>
        private void AddEvent()
        {
        }
        #endregion
    }
}
