/*
 * Singleton panel that hides itself on Awake and lets callers show or hide its object.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    public static LoadingUI Instance;

    void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
