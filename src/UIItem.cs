using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the fisherman's task: the fish wanted (icon and name from its item row), how many
/// are sold of how many needed, and the price paid for each.
/// </summary>
public class UIItem : MonoBehaviour
{
    public Image imageIcon;
    public Text textName;
    public Text textNum;
    public Text textPrice;

    /// <summary>
    /// fish_id is the fish's item id. sold_num may be fractional while the count tweens up; it
    /// shows rounded down, so 3.6 of 5 reads "3/5".
    /// </summary>
    public void Init(int fish_id, float sold_num, int fish_num, int price)
    {
        table_item item = Data.GetItem(fish_id);
        if (item != null)
        {
            imageIcon.sprite = ResourceMgr.LoadUI<Sprite>(item.icon);
            textName.text = item.name;
        }
        textNum.text = Mathf.FloorToInt(sold_num) + "/" + fish_num;
        textPrice.text = price.ToString();
    }
}
