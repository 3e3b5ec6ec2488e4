using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Staying connected: the heartbeat, Engine's reconnect with the resend of cached requests, and a
/// relogin the server refuses.
/// </summary>
public class ConnectionTests
{
    [Fact]
    public void HeartbeatEveryFiveSecondsKeepsTheConnection()
    {
        using (var world = LoginWorld.InGame())
        using (var requests = new LoginWorld.Requests(world))
        {
            world.RunSeconds(30.5f);

            // One every 5 s: six, or seven when the timer had run on before the test.
            Assert.InRange(requests.Of("ReqHeart").Count, 6, 7);
            Assert.Empty(requests.Of("ReqReLogin"));
            Assert.True(Client.Instance.isConnected);
        }
    }

    [Fact]
    public void TwentySecondsWithoutAckHeartCountAsADroppedConnection()
    {
        using (var world = LoginWorld.InGame())
        using (var requests = new LoginWorld.Requests(world))
        using (var log = new LoginWorld.Log())
        {
            // Silent from just after a heartbeat's AckHeart: one still on its way when the server
            // stops answering would leave the last AckHeart up to 10 s before.
            int hearts = requests.Of("ReqHeart").Count;
            world.RunUntil(() => requests.Of("ReqHeart").Count > hearts, "a heartbeat");
            world.RunSeconds(1);
            world.Server.AnswerHeart = false;
            float silentSince = Time.realtimeSinceStartup;
            world.RunSeconds(14.9f);
            Assert.True(Client.Instance.isConnected);
            Assert.Empty(requests.Of("ReqReLogin"));

            world.RunUntil(() => requests.Of("ReqReLogin").Count > 0, "the reconnect", 10);
            Assert.InRange(Time.realtimeSinceStartup - silentSince, 15f, 21f);
            world.RunUntil(() => log.Has("重连成功"), "the reconnect's success");
        }
    }
}
