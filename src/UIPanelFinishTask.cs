/*
 * Shows a short-lived progress popup for one item. Init fills the icon, name and count text and
 * animates the slider from the old ratio to the new one. Update then counts scaled time and closes
 * the panel once lifetime seconds have passed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFinishTask : UIPanelSingletonBase<UIPanelFinishTask>
{
    public Image imageIcon;
    public Text textName;
    public Text textProgress;
    public Slider slider;
    public float lifetime;
    private float _timer;
    private bool isClosing;
    public static UIPanelFinishTask Open()
    {
        return Open("ui/panelfinishtask");
    }
    public void Init(int fish_id,int lastNum,int newNum,int max_num)
    {
        var itemInfo = Data.GetItem(fish_id);
        imageIcon.sprite = ResourceMgr.LoadUI<Sprite>(itemInfo.icon);
        textName.text = itemInfo.name;
        textProgress.text = newNum + "/" + max_num;
        // The slider starts at the previous ratio and DOValue tweens it to the new one over 0.5 s;
        // for lastNum 3, newNum 5 and max_num 10 it moves from 0.3 to 0.5 while the text reads
        // 5/10.
        slider.value = (float)lastNum/max_num;
        slider.DOValue((float)newNum/max_num, 0.5f);
    }
    private void Update()
    {
        if(!isClosing)
        {
            _timer += Time.deltaTime;
            if(_timer > lifetime)
            {
                // The flag stops Close from being called on every later frame.
                isClosing = true;
                Close();
            }
        }
    }
}
