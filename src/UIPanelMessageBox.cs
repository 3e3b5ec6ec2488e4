/*
 * Modal dialog with three button layouts. Each OpenMsg overload gets the panel through the
 * singleton Open, which reuses a box that is already open. It then stores the title, text, labels,
 * mode and callbacks in fields and calls Refresh to apply them. The clicks registered in Start
 * close the panel and run the stored callback. Because the fields live on the single instance,
 * opening a message while one is shown overwrites the visible box's contents and handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMessageBox : UIPanelSingletonBase<UIPanelMessageBox>
{
    /// <summary>
    /// Selects which buttons Refresh shows: Ok shows only btnSure, OkCancel shows btnOk and btnNot,
    /// and OkMultilingual shows all three.
    /// </summary>
    public enum Mode
    {
        Ok,
        OkCancel,   
        OkMultilingual,
    }
    public enum Click
    {
        Ok,
        Cancel,
        Middle,
    }
    public Mode mode { get; set; } = Mode.OkCancel;

    /// <summary>
    /// Invoked by both btnSure and btnOk, with m_handle_ok_args as its argument.
    /// </summary>
    private Action<Array> m_handle_ok;
    private Action<Array> m_handle_middle;
    private Array m_handle_ok_args;
    public delegate void VoidHandle();
    private VoidHandle m_handle_cancel;
    private VoidHandle m_handle_close;
    private  string m_tips = string.Empty;
    private  string m_title = string.Empty;
    private  string m_sure = string.Empty;
    private  string m_cancel = string.Empty;
    private  string m_ok = string.Empty;
    public Action<Click> closeActive;
    public Text title;
    public Text tips;
    public Button btnSure;
    public Button btnOk;
    public Button btnNot;
    public Text lab_sure;
    public Text lab_ok;
    public Text lab_not;
    public Action<Array> handleOk
    {
        set { m_handle_ok = value; }
    }
    public Action<Array> handleMiddle
    {
        set { m_handle_middle = value; }
    }
    public VoidHandle handleCancel
    {
        set { m_handle_cancel = value; }
    }
    public VoidHandle handleClose
    {
        set { m_handle_close = value; }
    }
    public static UIPanelMessageBox Open()
    {
        return Open("UI/PanelMessageBox");
    }
    public static UIPanelMessageBox Open(UIMgr.EUILayer layer, int depth)
    {
        return Open("UI/PanelMessageBox",layer,depth);
    }
    void Start()
    {
        
        EventTriggerListener.Get(btnSure.gameObject).onClick = OnClickSure;
        EventTriggerListener.Get(btnOk.gameObject).onClick = OnClickOk;
        EventTriggerListener.Get(btnNot.gameObject).onClick = OnClickCancel;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    /// <summary>
    /// Applies the stored state to the widgets, so it must run after the fields are set; every
    /// OpenMsg overload calls it last.
    /// </summary>
    void Refresh() {
        if (mode == Mode.OkCancel) {

            btnNot.gameObject.SetActive(true);
            btnOk.gameObject.SetActive(true);
            btnSure.gameObject.SetActive(false);
        } else if (mode == Mode.Ok) {
            btnNot.gameObject.SetActive(false);
            btnOk.gameObject.SetActive(false);
            btnSure.gameObject.SetActive(true);
        } else if (mode == Mode.OkMultilingual) {
            btnNot.gameObject.SetActive(true);
            btnOk.gameObject.SetActive(true);
            btnSure.gameObject.SetActive(true);
        }
        this.title.text = m_title;
        this.tips.text = m_tips;


        // A null or empty label leaves the prefab's existing button text unchanged, so the first
        // OpenMsg overload called without lb_cancel or lb_ok keeps the prefab captions.
        if (m_cancel != null && m_cancel != string.Empty) {
            lab_not.text = m_cancel;
        }
        if (m_ok != null && m_ok != string.Empty) {
            lab_ok.text = m_ok;
        }

        if (m_sure != null && m_sure != string.Empty)
        {
            lab_sure.text = m_sure;
        }


    }
    /// <summary>
    /// The caller supplies the button labels; unlike the other overloads, this one sets no middle
    /// or close handler.
    /// </summary>
    public static void OpenMsg(string title, string message,string lb_sure,string lb_cancel = null,string lb_ok = null, Mode mode = Mode.OkCancel, Action<Array> handleOk = null,Array okArgs = null, VoidHandle handleCancel = null)
    {
        Instance = UIPanelMessageBox.Open();
        // A caret in the message marks a line break, so "A^B" renders on two lines.
        message = message.Replace('^', '\n');
        Instance.m_title = title;
        Instance.m_tips = message;
        Instance.m_sure = lb_sure;
        Instance.m_cancel = lb_cancel;
        Instance.mode = mode;
        Instance.m_ok = lb_ok;
        Instance.handleOk = handleOk;
        Instance.m_handle_ok_args = okArgs;
        Instance.handleCancel = handleCancel;
        Instance.Refresh();
    }
    /// <summary>
    /// Works like the overload below but places the panel on the given UIMgr layer and depth; that
    /// placement applies only when no message box is open yet, since Open otherwise returns the
    /// existing one.
    /// </summary>
    public static void OpenMsg(UIMgr.EUILayer layer, int depth ,string title, string message, Mode mode = Mode.OkCancel, Action<Array> handleOk = null,Array okArgs = null, VoidHandle handleCancel = null)
    {
        Instance = UIPanelMessageBox.Open(layer, depth);
        message = message.Replace('^', '\n');
        Instance.m_title = title;
        Instance.m_tips = message;
        Instance.mode = mode;
        Instance.handleOk = handleOk;
        Instance.handleMiddle = handleOk;
        // Labels come from fixed strings chosen by the mode, and only the labels of the buttons
        // that mode shows are filled.
        if (mode == Mode.Ok)
        {
            Instance.m_sure = "确定";
        }
        else if (mode == Mode.OkCancel)
        {
            Instance.m_ok = "是";
            Instance.m_cancel = "否";
        }
        else
        {
            Instance.m_sure = "确定";
            Instance.m_ok = "是";
            Instance.m_cancel = "否";
        }
        Instance.m_handle_ok_args = okArgs;
        Instance.handleCancel = handleCancel;
        Instance.handleClose = handleCancel;
        Instance.Refresh();

    }

    public static void OpenMsg(string title, string message, Mode mode = Mode.OkCancel, Action<Array> handleOk = null,Array okArgs = null, VoidHandle handleCancel = null)
    {
        Instance = UIPanelMessageBox.Open();
        message = message.Replace('^', '\n');
        Instance.m_title = title;
        Instance.m_tips = message;
        Instance.mode = mode;
        Instance.handleOk = handleOk;
        Instance.handleMiddle = handleOk;
        if(mode == Mode.Ok)
        {
            Instance.m_sure = "确定";
        }
        else if(mode == Mode.OkCancel)
        {
            Instance.m_ok = "是";
            Instance.m_cancel = "否";
        }
        else
        {
            Instance.m_sure = "确定";
            Instance.m_ok = "是";
            Instance.m_cancel = "否";
        }
        Instance.m_handle_ok_args = okArgs;
        Instance.handleCancel = handleCancel;
        Instance.handleClose = handleCancel;
        Instance.Refresh();

    }

    /// <summary>
    /// Shows the tip text for a code with only the single confirm button and no callbacks.
    /// </summary>
    public static void OpenTips(int code)
    {
        OpenMsg("提示", Data.GetTipString(code),Mode.Ok,null,null,null);
    }

    private void OnClickSure(GameObject go)
    {
        if(UIPanelSingletonBase<UI>.Instance != null)
        {
            UIPanelSingletonBase<UI>.Instance.au.Play();
        }
        // Close clears Instance before the callback runs, so a callback that opens another message
        // gets a new panel rather than this closing one; this object's fields stay readable
        // because Unity destroys the object later.
        Close();
        if (m_handle_ok != null) {
            m_handle_ok(m_handle_ok_args);
        }
    }
    private void OnClickOk(GameObject go)
    {
        if (UIPanelSingletonBase<UI>.Instance != null)
        {
            UIPanelSingletonBase<UI>.Instance.au.Play();
        }
        Close();
        if (m_handle_ok != null)
        {
            m_handle_ok(m_handle_ok_args);
        }
    }
    private void OnClickCancel(GameObject go)
{
        if (UIPanelSingletonBase<UI>.Instance != null)
        {
            UIPanelSingletonBase<UI>.Instance.au.Play();
        }
        Close();
        // Cancel runs m_handle_cancel with no arguments, after the same close sequence.
        if (m_handle_cancel != null) {
            m_handle_cancel();
        }
    }
}
