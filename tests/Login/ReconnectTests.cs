using UnityEngine;
using Xunit;

/// <summary>
/// Engine's reconnect after a dropped connection (resource check, connect, ReqReLogin, AckReLogin,
/// resend of the cached requests the server has not acknowledged), and a refused relogin.
/// </summary>
public class ReconnectTests
{
    static void SendGm(TestWorld world, string text)
    {
        if (UIPanelGM.Instance == null)
        {
            Host.PressKey(KeyCode.F1);
            world.RunFrames(2);
        }
        UIPanelGM.Instance.input.text = text;
        Assert.True(Host.Click(UIPanelGM.Instance.btnSend.gameObject));
    }

    [Fact]
    public void DroppedConnectionReconnectsAndResendsTheRequestsNotAcknowledged()
    {
        using (var world = LoginWorld.InGame())
        using (var requests = new LoginWorld.Requests(world))
        using (var log = new LoginWorld.Log())
        {
            SendGm(world, "before");
            world.RunUntil(() => log.Count("before") == 1, "the first chat's reply");

            Assert.True(world.Server.DropConnection(LoginWorld.Guest));
            // Sent into the dropped connection: only the cache keeps it.
            SendGm(world, "after");
            world.RunUntil(() => log.Count("after") == 1, "the resent chat's reply");

            Assert.Single(requests.Of("ReqReLogin"));
            Assert.Equal(2, requests.Of("ReqChat").Count);
            Assert.Equal(1, log.Count("before"));
            Assert.True(UI.Instance != null);
            Assert.True(Client.Instance.isConnected);
        }
    }

    [Fact]
    public void RefusedReloginShowsTheTipAndGoesBackToTheLoginScreen()
    {
        using (var world = LoginWorld.InGame())
        {
            world.Server.EndSession(LoginWorld.Guest);
            Assert.True(world.Server.DropConnection(LoginWorld.Guest));

            Assert.Equal(Data.GetTipString(2002), world.AwaitMessage());
            world.PressOk();
            world.RunUntil(() => LoginUI.Instance != null, "the login screen");
            Assert.True(UI.Instance == null);
            // The login screen logs the guest in again.
            world.RunUntil(() => UI.Instance != null, "the main screen again");
        }
    }
}
