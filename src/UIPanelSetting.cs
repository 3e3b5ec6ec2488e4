/*
 * Settings panel that mirrors two engine flags in toggles and writes each change back, with
 * buttons to close it and to open the thanks panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSetting : UIPanelSingletonBase<UIPanelSetting>
{

    public  Toggle toggleMusic;
    public Toggle toggleShake;
    public Button btnThank;
    public Button btnClose;
    public static UIPanelSetting Open()
    {
        return Open("ui/panelsetting");
    }
    void Start()
    {
        // The initial values are assigned before the listeners are added, so this sync does not
        // write back.
        toggleMusic.isOn = Engine.setting.music;
        toggleShake.isOn = Engine.setting.shake;
        toggleMusic.onValueChanged.AddListener((v) => { Engine.setting.music = v; });
        toggleShake.onValueChanged.AddListener((v) => { Engine.setting.shake = v; });
        btnClose.onClick.AddListener(Close);
        btnThank.onClick.AddListener(() => {
            UIPanelThanks.Open();
        });
    }  
}
