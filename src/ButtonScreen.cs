/*
 * Press area that forwards pointer down and up to its Action fields and shows one tip image and
 * text at a time, fading its CanvasGroup in or out over 0.2 seconds.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScreen : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public Action onDown;
    public Action onUp;

    public Image[] images;
    public Text[] texts;

    int _showIndex;

    public void Hide()
    {
        GetComponent<CanvasGroup>().DOFade(0, 0.2f);
    }

    /// <summary>
    /// Only the image and text at index stay enabled; an index outside both arrays hides all of
    /// them.
    /// </summary>
    public void ShowTip(int index)
    {
        _showIndex = index;
        for (int i = 0; i < images.Length; i++)
        {
            images[i].enabled = index == i;
        }
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].enabled = index == i;
        }
        GetComponent<CanvasGroup>().DOFade(1, 0.2f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // Presses are ignored entirely while the UI panel reports IsNoneShow.
        if (UIPanelSingletonBase<UI>.Instance.IsNoneShow() == true)
        {
            return;
        }
        onDown?.Invoke();

        // Tip 1 hides itself on the first accepted press.
        if(_showIndex == 1)
        {
            Hide();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onUp?.Invoke();
    }
}
