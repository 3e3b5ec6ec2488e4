using UnityEngine;

/// <summary>
/// Base of every panel. UIMgr creates panels under the UI canvas; UIPanelSingletonBase keeps the
/// open instance and closes it, playing the DOTweenAnimation whose id is closeAnimID first when
/// one is set.
/// </summary>
public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Id of the close animation; empty closes the panel at once.
    /// </summary>
    public string closeAnimID;

    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
