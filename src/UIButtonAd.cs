using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that plays a rewarded ad. The panel calls UpdateState every frame with the ad's
/// cooldown (seconds left, null or 0 when none), whether an ad is loading and, for limited ads,
/// the plays left. btnClick is interactable only while the button is enabled, no cooldown runs,
/// no ad is loading and plays are left; textCD shows the cooldown, loading shows while an ad
/// loads and textCount shows "left/max". textCD, loading and textCount may be left unset.
/// </summary>
public class UIButtonAd : MonoBehaviour
{
    public Button btnClick;
    public Text textCD;
    public GameObject loading;
    public Text textCount;

    private bool isEnable = true;
    private float cd;
    private bool isLoading;
    private int? count;

    public void UpdateState(float? cd, bool loading = false)
    {
        Apply(cd, null, loading);
    }

    public void UpdateState(bool enable, float? cd, bool loading)
    {
        isEnable = enable;
        Apply(cd, null, loading);
    }

    public void UpdateState(float? cd, int? count, int maxCount, bool loading)
    {
        if (textCount != null)
        {
            textCount.text = (count ?? 0) + "/" + maxCount;
        }
        Apply(cd, count ?? 0, loading);
    }

    public void SetEnable(bool enable)
    {
        isEnable = enable;
        Refresh();
    }

    void Apply(float? cd, int? count, bool adLoading)
    {
        this.cd = cd ?? 0;
        this.count = count;
        this.isLoading = adLoading;
        if (textCD != null)
        {
            textCD.gameObject.SetActive(this.cd > 0);
            // Whole seconds rounded up, as m:ss; 65.2 seconds left shows 1:06.
            int sec = Mathf.CeilToInt(this.cd);
            textCD.text = string.Format("{0}:{1:00}", sec / 60, sec % 60);
        }
        if (this.loading != null)
        {
            this.loading.SetActive(adLoading);
        }
        Refresh();
    }

    void Refresh()
    {
        btnClick.interactable = isEnable && cd <= 0 && !isLoading && (count == null || count > 0);
    }
}
