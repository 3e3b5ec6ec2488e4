/*
 * Singleton thanks panel loaded from "ui/panelthanks", whose button closes it through the base
 * Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelThanks : UIPanelSingletonBase<UIPanelThanks>
{
    public Button btnClose;
    public static UIPanelThanks Open()
    {
        return UIPanelSingletonBase<UIPanelThanks>.Open("ui/panelthanks");
    }
	// Use this for initialization
	void Start () {
        btnClose.onClick.AddListener(Close);
	}
}
