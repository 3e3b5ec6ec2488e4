/*
 * Flies each child coin to the money icon's position once the Animator is stopped, staggering the
 * starts by index, and hides each coin when its tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class GoldEff : MonoBehaviour
{

    public void Done()
    {
        transform.GetComponent<Animator>().enabled = false;
        Vector3 pos = UIPanelSingletonBase<UI>.Instance.money.transform.parent.Find("Icon").transform.position;
        for (int i = 0; i < transform.childCount; i++)
        {
            Fly(transform.GetChild(i), pos, i);
        }
    }
    void Fly(Transform coin, Vector3 pos,int i)
    {
        // Child 4 starts after 0.2 seconds, and every flight lasts 0.4 seconds.
        var tween = coin.DOMove(pos, 0.4f).SetDelay(i * 0.05f);
        tween.onComplete = () =>
        {
            coin.gameObject.SetActive(false);
        };
    }
}
