/*
 * Each test boots a world through LoginWorld.Start, with any prefs or server accounts set in
 * afterBoot before the first frame, then runs frames until the main screen or a message box
 * appears; a failing login's box text is read, its cause is put right on the server or Engine, and
 * OK must then reach the main screen.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The guest login LoginUI.Start always begins: HTTP login with the stored guid, connect, ReqLogin,
/// AckLogin, and on AckEnterGame the main screen with the player's gold.
/// </summary>
public class GuestLoginTests
{
    [Fact]
    public void GuestLoginEntersTheGameAndTheMainScreenShowsTheGold()
    {
        // Set before the first frame, so the guest login starts with this stored password.
        using (var world = LoginWorld.Start(w => PlayerPrefs.SetString("password", "secret")))
        {
            world.RunUntil(() => UI.Instance != null, "the main screen");
            world.RunFrames(1);
            // The guest login keeps a stored account's password.
            Assert.Equal("secret", PlayerPrefs.GetString("password"));

            Assert.True(LoginUI.Instance == null);
            var player = world.Server.GetPlayer(LoginWorld.Guest);
            Assert.NotNull(player);
            // The main screen shows the server record's gold as plain digits.
            Assert.Equal(player.Info.gold.Value.ToString(), UI.Instance.money.text);
            Assert.Equal(0, CacheMgr.Instance.loginCache.ackLogin.code);
        }
    }

    [Fact]
    public void UnreachableLoginServerShowsTheMessageAndOkTriesAgain()
    {
        using (var world = LoginWorld.Start(loginServer: TestWorld.UnusedAddress()))
        {
            Assert.Equal(Data.GetTipString(2003), world.AwaitMessage());

            // Pointing Engine at the test server before OK lets the retried login reach it.
            Engine.Instance.serverAddress = world.Server.HttpAddress;
            world.PressOk();
            world.RunUntil(() => UI.Instance != null, "the main screen after OK");
        }
    }

    [Fact]
    public void RefusedGuestLoginShowsTheServersCodeAndOkTriesAgain()
    {
        using (var world = LoginWorld.Start(w =>
        {
            PlayerPrefs.SetString("guid", "taken-guid");
            // Registers the stored guid with another password first, so the guest login under that
            // name is refused.
            w.HttpLogin("taken-guid", "not-y");
        }))
        {
            Assert.Equal(Data.GetTipString(world.Server.RefusedLoginCode()), world.AwaitMessage());

            // With the password changed to "y", the retry after OK is accepted.
            world.Server.ModifyPlayer("taken-guid", p => p.Password = "y", push: false);
            world.PressOk();
            world.RunUntil(() => UI.Instance != null, "the main screen after OK");
        }
    }

    [Fact]
    public void RefusedReqLoginShowsItsCodeOnceAndOkLogsIn()
    {
        using (var world = LoginWorld.Start())
        {
            // The session the HTTP login gave ends before the game server sees ReqLogin.
            world.RunUntil(() => Engine.ack != null, "the HTTP login");
            // Ending the session after the HTTP login makes the game server refuse ReqLogin with
            // tip 2000.
            world.Server.EndSession(LoginWorld.Guest);
            Assert.Equal(Data.GetTipString(2000), world.AwaitMessage());

            world.PressOk();
            world.RunUntil(() => UI.Instance != null, "the main screen after OK");
            // Extra frames show the box does not open a second time.
            world.RunFrames(5);
            Assert.True(UIPanelMessageBox.Instance == null);
        }
    }
}
