using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    /// <summary>
    /// One boost row of the boost list: name, icon, description and time left. BuffUI may add
    /// this view to a bare row at run time, so every field is found by path when unset.
    /// </summary>
    public class UIBuffItemView : UIViewBase
    {
        [SerializeField] public Image image;
        [SerializeField] public Text name_text;
        [SerializeField] public Image icon_image;
        [SerializeField] public Text desc_text;
        [SerializeField] public Text time_text;

        void Awake()
        {
            InitUI();
            AddEvent();
        }

        #region init
        private void InitUI()
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            if (name_text == null)
            {
                name_text = UIUtils.Find<Text>(transform, "Name");
            }
            if (icon_image == null)
            {
                icon_image = UIUtils.Find<Image>(transform, "Icon");
            }
            if (desc_text == null)
            {
                desc_text = UIUtils.Find<Text>(transform, "Desc");
            }
            if (time_text == null)
            {
                time_text = UIUtils.Find<Text>(transform, "Time");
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
