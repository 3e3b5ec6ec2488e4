using UnityEngine;
using Xunit;

/// <summary>The GM console: F1 opens and closes it; send sends the typed text as chat and logs the reply.</summary>
public class GmConsoleTests
{
    [Fact]
    public void F1OpensTheConsoleAndSendSendsTheTextAsChat()
    {
        using (var world = LoginWorld.InGame())
        using (var requests = new LoginWorld.Requests(world))
        using (var log = new LoginWorld.Log())
        {
            Host.PressKey(KeyCode.F1);
            world.RunFrames(2);
            Assert.True(UIPanelGM.Instance != null);
            // The selected command fills the input; choosing another replaces it.
            Assert.Equal("addgold 10000", UIPanelGM.Instance.input.text);
            UIPanelGM.Instance.dropdownChannel.value = 2;
            Assert.Equal("resettask", UIPanelGM.Instance.input.text);

            UIPanelGM.Instance.input.text = "hello gm";
            Assert.True(Host.Click(UIPanelGM.Instance.btnSend.gameObject));
            world.RunUntil(() => log.Count("hello gm") == 1 && requests.Of("ReqChat").Count == 1, "the chat's reply logged");

            Host.PressKey(KeyCode.F1);
            world.RunFrames(2);
            Assert.True(UIPanelGM.Instance == null);
        }
    }
}
