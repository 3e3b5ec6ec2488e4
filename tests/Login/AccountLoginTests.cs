/*
 * Tests the account login on the login panel. RefusedGuest registers the stored guid on the server
 * with a password before the first frame, so the automatic guest login is refused and the panel
 * stays open. Each test then fills the account and password fields and clicks the login button
 * through PressLogin. It checks the server's player records, PlayerPrefs, LoginUI and the server
 * dropdown, which should appear only when an account name is stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The account login from the login panel's button (offered when the guest login is refused), and
/// the server list a stored account fetches.
/// </summary>
public class AccountLoginTests
{
    /// <summary>A world whose guest login the server refuses: the login panel stays open.</summary>
    static TestWorld RefusedGuest(System.Action<TestWorld> afterBoot = null)
    {
        // afterBoot runs before the first frame, so the guid in PlayerPrefs and its server account
        // both exist when the game tries the guest login.
        var world = LoginWorld.Start(w =>
        {
            PlayerPrefs.SetString("guid", "taken-guid");
            w.HttpLogin("taken-guid", "not-y");
            afterBoot?.Invoke(w);
        });
        // Waits for the message box that shows the guest login was refused.
        world.AwaitMessage();
        return world;
    }

    static bool PressLogin(string account, string password)
    {
        LoginUI.Instance.inputField.text = account;
        LoginUI.Instance.passwordField.text = password;
        // Returns only whether the click reached the button; callers check what the game did.
        return Host.Click(LoginUI.Instance.btnLogin.gameObject);
    }

    [Fact]
    public void AccountLoginEntersTheGameAsThatAccount()
    {
        using (var world = RefusedGuest())
        {
            // The password contains & and +, which must reach the server unchanged.
            Assert.True(PressLogin("fisher", "se&cret+1"));
            world.RunUntil(() => UI.Instance != null, "the main screen");

            Assert.Equal("se&cret+1", world.Server.GetPlayer("fisher").Password);
            Assert.Equal("fisher", LoginUI.username);
            Assert.Equal("fisher", PlayerPrefs.GetString("account"));
            Assert.True(world.Server.GetPlayer("fisher").Online);
        }
    }

    [Fact]
    public void EmptyAccountOrPasswordShowsTheTip()
    {
        using (var world = RefusedGuest())
        {
            Assert.True(PressLogin("fisher", ""));
            Assert.Equal("用户名和密码不能为空!", LoginUI.Instance.tip.text);
            // The tip is cleared between presses, so the second assert sees a new write.
            LoginUI.Instance.tip.text = "";
            Assert.True(PressLogin("", "secret"));
            Assert.Equal("用户名和密码不能为空!", LoginUI.Instance.tip.text);
            world.RunFrames(30);
            // Thirty frames later the server still has no player named fisher, so no login was
            // sent.
            Assert.Null(world.Server.GetPlayer("fisher"));
        }
    }

    [Fact]
    public void WrongPasswordIsRefusedWithTheServersCodeAndTheRightOneThenLogsIn()
    {
        // The account fisher exists with password secret before the first frame.
        using (var world = RefusedGuest(w => w.HttpLogin("fisher", "secret")))
        {
            // Closes the guest refusal box so that AwaitMessage waits for the wrong password's
            // box.
            UIPanelMessageBox.CloseImmediate();
            Assert.True(PressLogin("fisher", "wrong"));
            Assert.Equal(Data.GetTipString(world.Server.RefusedLoginCode()), world.AwaitMessage());
            world.RunFrames(30);
            Assert.False(world.Server.GetPlayer("fisher").Online);
            // The failed login must not store the account.
            Assert.Equal("", PlayerPrefs.GetString("account"));

            Assert.True(PressLogin("fisher", "secret"));
            world.RunUntil(() => UI.Instance != null, "the main screen");
            Assert.True(world.Server.GetPlayer("fisher").Online);
        }
    }

    [Fact]
    public void StoredAccountFetchesTheServerListAndChoosingAnEntrySelectsThatServer()
    {
        using (var world = RefusedGuest(w =>
        {
            PlayerPrefs.SetString("account", "fisher");
            // Two extra servers whose status values appear as the bracketed labels in the list.
            w.Server.OtherServers.Add(new Dictionary<string, object>
            {
                ["id"] = 2, ["ip"] = "127.0.0.2", ["name"] = "second", ["port"] = 9102, ["status"] = 1,
            });
            w.Server.OtherServers.Add(new Dictionary<string, object>
            {
                ["id"] = 3, ["ip"] = "127.0.0.3", ["name"] = "third", ["port"] = 9103, ["status"] = 2,
            });
        }))
        {
            Dropdown list = LoginUI.Instance.dropdownServers;
            world.RunUntil(() => list.gameObject.activeSelf, "the server list");
            // The first entry is this server itself, listed by ip.
            Assert.Equal(new[] { "127.0.0.1 [新服]", "second [火爆]", "third [维护]" }, list.options.Select(o => o.text));

            // Changing value selects a server: Engine.ack takes the entry's ip and port, and entry
            // 0 uses the server's TcpPort.
            list.value = 2;
            Assert.Equal("127.0.0.3", Engine.ack.ip);
            Assert.Equal(9103, Engine.ack.port);
            list.value = 0;
            Assert.Equal("127.0.0.1", Engine.ack.ip);
            Assert.Equal(world.Server.TcpPort, Engine.ack.port);
        }
    }

    [Fact]
    public void WithoutAStoredAccountNoServerListIsShown()
    {
        using (var world = RefusedGuest())
        {
            // With no stored account, the dropdown stays hidden even after 30 frames.
            world.RunFrames(30);
            Assert.False(LoginUI.Instance.dropdownServers.gameObject.activeSelf);
        }
    }
}
