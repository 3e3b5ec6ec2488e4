/*
 * Loading screen that shows one randomly chosen background. Callers report progress from 0 to 1
 * through ProcessLoading, which drives the fill bar, the percentage text and the head marker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelLoading : UIPanelSingletonBase<UIPanelLoading>
{
    public Image[] imageBG;
    public Image slider;
    public Text slider_value;
    public Image sliderHead;
    public float[] head_range;
    public static UIPanelLoading Open()
    {
        Debug.Log("UIPanelLoading");
        return Open("UI/loading");
    }
    void Start()
    {
        int index = UnityEngine.Random.Range(0, imageBG.Length);
        for (int i = 0; i < imageBG.Length; i++)
        {
            imageBG[i].gameObject.SetActive(i == index);
        }
        ProcessLoading(0);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void ProcessLoading(float value)
    {
        slider.fillAmount = value;
        // The cast truncates, so 0.456 shows as 45/100.
        slider_value.text = string.Format("{0}/100", (int)(value  * 100));
        // The head's x is interpolated between head_range[0] and head_range[1]; with -300 and 300
        // and a value of 0.25 it sits at -150.
        sliderHead.rectTransform.anchoredPosition = new Vector2(head_range[0] + (head_range[1] - head_range[0]) * value, sliderHead.rectTransform.anchoredPosition.y);
    }
}
