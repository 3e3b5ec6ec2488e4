/*
 * Exposes Show, which asks the ResultUI panel singleton to show the fish.
 */
using UnityEngine;

public class ResultUIAniEvent : MonoBehaviour
{
    public void Show()
    {
        UIPanelSingletonBase<ResultUI>.Instance.ShowFish();
    }
}
