/*
 * Reward popup. Init shows the item's large icon at native size and a caption made of the name,
 * "x" and the count, such as "x3" for a count of 3; the OK button closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using protobuf;

public class UIPanelReward : UIPanelSingletonBase<UIPanelReward>
{
    public Button btnOK;
    public Image imageIcon;
    public Text textDesc;
    public static UIPanelReward Open()
    {
        return Open("ui/panelreward");
    }
    void Start()
    {
        btnOK.onClick.AddListener(Close);
    }
    public void Init(RewardInfo rewardInfo)
    {
        var itemInfo = Data.GetItem(rewardInfo.config_id);
        imageIcon.sprite = ResourceMgr.LoadUI<Sprite>(itemInfo.bigIcon);
        imageIcon.SetNativeSize();
        textDesc.text = itemInfo.name + "x" +rewardInfo.count;
    }

}
