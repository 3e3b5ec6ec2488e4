/*
 * Flips the settings panel's two toggles and checks the process-wide setting, the values saved in
 * PlayerPrefs and the audio listener's volume. It then opens and closes the thanks panel, and
 * finally closes the settings panel itself.
 */
using UnityEngine;
using Xunit;
using Tests.Screens6;

/// <summary>The settings panel (UIPanelSetting) and the thanks panel it opens.</summary>
public class SettingTests
{
    [Fact]
    public void TogglesChangeAndPersistTheSettingsAndThanksOpens()
    {
        using (var s = new Screens6Session())
        {
            TestWorld world = s.World;
            // The setting is kept for the whole process: start from music off and vibration on.
            Engine.setting.music = false;
            Engine.setting.shake = true;

            UIPanelSetting panel = UIPanelSetting.Open();
            world.RunFrames(1);
            Assert.False(panel.toggleMusic.isOn);
            Assert.True(panel.toggleShake.isOn);

            Host.Click(panel.toggleMusic.gameObject);
            // Turning music on saves 1 and sets the volume to full; turning it off sets the volume
            // to zero.
            Assert.True(Engine.setting.music);
            Assert.Equal(1, PlayerPrefs.GetInt("music"));
            Assert.Equal(1f, AudioListener.volume);
            Host.Click(panel.toggleShake.gameObject);
            Assert.False(Engine.setting.shake);
            Assert.Equal(0, PlayerPrefs.GetInt("shake"));
            Host.Click(panel.toggleMusic.gameObject);
            Assert.False(Engine.setting.music);
            Assert.Equal(0f, AudioListener.volume);

            Host.Click(panel.btnThank.gameObject);
            // The thanks panel exists right after the click, while closing it takes a frame.
            Assert.NotNull(UIPanelThanks.Instance);
            world.RunFrames(1);
            Host.Click(UIPanelThanks.Instance.btnClose.gameObject);
            world.RunFrames(1);
            Assert.True(UIPanelThanks.Instance == null);

            Host.Click(panel.btnClose.gameObject);
            world.RunFrames(1);
            Assert.True(UIPanelSetting.Instance == null);
            // Unity's destroyed-object equality makes the old reference compare equal to null once
            // the panel is gone.
            Assert.True(panel == null);
        }
    }
}
