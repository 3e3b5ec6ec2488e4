using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question with two answers, shown above every other panel. A click closes the dialog, then
/// calls that button's action.
/// </summary>
public class UIDialog : UIPanelSingletonBase<UIDialog>
{
    public Text textContent;
    public Button btnFirst;
    public Text textFirst;
    public Button btnSecond;
    public Text textSecond;

    private Action onFirst;
    private Action onSecond;

    /// <summary>
    /// labels[0] names the first button and labels[1] the second.
    /// </summary>
    public static UIDialog Open(string text, string[] labels, Action onFirst, Action onSecond)
    {
        UIDialog dialog = Open("UI/Dialog", UIMgr.EUILayer.System, 0);
        dialog.textContent.text = text;
        dialog.textFirst.text = labels[0];
        dialog.textSecond.text = labels[1];
        dialog.onFirst = onFirst;
        dialog.onSecond = onSecond;
        return dialog;
    }

    protected override void Awake()
    {
        base.Awake();
        btnFirst.onClick.AddListener(OnFirstClick);
        btnSecond.onClick.AddListener(OnSecondClick);
    }

    void OnFirstClick()
    {
        Action action = onFirst;
        Close();
        action?.Invoke();
    }

    void OnSecondClick()
    {
        Action action = onSecond;
        Close();
        action?.Invoke();
    }
}
