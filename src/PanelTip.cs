/*
 * Shows a short tip message. OpenTip opens the panel, sets the text and calls Reflesh, which
 * replays the current animation from its start and starts a two-second timer that destroys the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelTip : UIPanelSingletonBase<PanelTip>
{
    private string tip;
    private int cost;
    private Action<bool> cb;

    private Eel.UGUI.UIPanelTipView view;
    
    // Use this for initialization
    protected override void Awake()
    {
        view = gameObject.GetComponent<Eel.UGUI.UIPanelTipView>();
    }

	protected void Reflesh()
	{
        view.image_tip_text.text = tip;
        gameObject.GetComponent<Animator>().Play(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0f);
        // Stopping first leaves only one destroy timer, so on a refreshed panel the two seconds
        // count from the latest call.
        StopAllCoroutines();
        StartCoroutine("DelayDestroy");
    }

    IEnumerator DelayDestroy(){
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    static PanelTip Open()
    {
        return UIPanelSingletonBase<PanelTip>.Open("UI/PanelTip");
    }

    public static PanelTip OpenTip(string tip)
    {
        PanelTip p = UIPanelSingletonBase<PanelTip>.Open("UI/PanelTip");
        p.tip = tip;
		p.Reflesh();
        return p;
    }

}
