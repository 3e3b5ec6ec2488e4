/*
 * Binds the boost list screen's parts and passes close-button clicks on to
 * closebuttonClickedCallback. Awake binds the parts, then hooks the close button. Parts not linked
 * in the prefab are found by path from this object. The click goes through UIInterfaceScript, and
 * whoever opens the screen decides what closing does by setting the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eel.UGUI
{
    /// <summary>
    /// Boost list screen: the close button and a grid of boost rows under
    /// "ScrollView/ViewPort/Content", whose first child "BuffItem" is the row template.
    /// </summary>
    public class UIBuffUIView : UIViewBase
    {
        [SerializeField] public Image image;
        /// <summary>
        /// Left unset, this points at this same component, from GetComponent on its own transform.
        /// </summary>
        [SerializeField] public UIBuffUIView uibuffuiview;
        [SerializeField] public Button closebutton_button;
        [SerializeField] public GridLayoutGroup scrollview_viewport_content_gridlayoutgroup;
        [SerializeField] public UIBuffItemView scrollview_viewport_content_buffitem_uibuffitemview;

        /// <summary>
        /// A click while this is null does nothing, because it is invoked with ?.
        /// </summary>
        public Action<GameObject> closebuttonClickedCallback;

        /// <summary>
        /// InitUI runs first so the close button is bound before AddEvent reads it.
        /// </summary>
        void Awake()
        {
            InitUI();
            AddEvent();
        }

        #region init
        /// <summary>
        /// Only fields still null are looked up, so prefab links are kept.
        /// </summary>
        private void InitUI()
        {
            if (image == null)
            {
                image = transform.GetComponent<Image>();
            }
            if (uibuffuiview == null)
            {
                uibuffuiview = transform.GetComponent<UIBuffUIView>();
            }
            if (closebutton_button == null)
            {
                closebutton_button = UIUtils.Find<Button>(transform, "CloseButton");
            }
            if (scrollview_viewport_content_gridlayoutgroup == null)
            {
                scrollview_viewport_content_gridlayoutgroup = UIUtils.Find<GridLayoutGroup>(transform, "ScrollView/ViewPort/Content");
            }
            if (scrollview_viewport_content_buffitem_uibuffitemview == null)
            {
                // This row sits inside Content, so the grid lookup above and this path must match
                // the hierarchy.
                scrollview_viewport_content_buffitem_uibuffitemview = UIUtils.Find<UIBuffItemView>(transform, "ScrollView/ViewPort/Content/BuffItem");
            }
        }
        #endregion

        #region Events
        private void AddEvent()
        {
            UIInterfaceScript.AddClickEventTrigger(closebutton_button.gameObject, OnClosebuttonClicked);
        }

        private void OnClosebuttonClicked(GameObject go)
        {
            closebuttonClickedCallback?.Invoke(go);
        }
        #endregion
    }
}
