extern alias server;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PlayerState = server::StandIn.PlayerState;

namespace Tests.Screens6
{
    /// <summary>
    /// A logged-in game for the screens (result, wheel, task, repair, collection, buffs, settings and
    /// the shared panels): the world started as the start does, the guest auto-login through LoginUI
    /// up to the main screen, and the pond's camera (with its blur effect, which those panels draw
    /// behind them) as scene 1 would hold it. It records what the client sends to the server.
    /// </summary>
    public sealed class Screens6Session : IDisposable
    {
        public readonly TestWorld World = new TestWorld();
        public string UserName;
        readonly List<(int id, object message)> _sent = new List<(int, object)>();

        public Screens6Session()
        {
            ThinkingAnalytics.ThinkingAnalyticsAPI.Clear();
            World.Server.Received += (user, id, message) =>
            {
                lock (_sent)
                    _sent.Add(((int)id, message));
            };
            World.Boot();
            World.RunUntil(() => UI.Instance != null && CacheMgr.Instance.wheelCache.ackWheelInfo != null
                && CacheMgr.Instance.taskCache.task != null, "the main screen after login");
            UserName = World.Server.OnlinePlayers.Single().UserName;
            GameObject camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<SimpleBlurEffect>();
            World.RunFrames(2);
        }

        public PlayerState Player => World.Server.GetPlayer(UserName);

        /// <summary>Changes the player's state on the server without telling the client.</summary>
        public void Arrange(Action<PlayerState> change) => World.Server.ModifyPlayer(UserName, change, false);

        /// <summary>The requests of that id the client has sent so far.</summary>
        public List<T> Sent<T>(PBProtocol.PBProtocol id)
        {
            lock (_sent)
                return _sent.Where(s => s.id == (int)id).Select(s => (T)s.message).ToList();
        }

        public void RunUntil(Func<bool> condition, string what) => World.RunUntil(condition, what);

        public void RunFrames(int count) => World.RunFrames(count);

        /// <summary>Clicks a button as a player would, then lets a frame run.</summary>
        public void Click(Component button)
        {
            Host.Click(button.gameObject);
            World.RunFrames(1);
        }

        /// <summary>The text of the open tip toast (null when none is open).</summary>
        public static string Tip => PanelTip.Instance == null ? null : PanelTip.Instance.GetComponent<Eel.UGUI.UIPanelTipView>().image_tip_text.text;

        /// <summary>The text of the open message box (null when none is open).</summary>
        public static string MessageBox => UIPanelMessageBox.Instance == null ? null : UIPanelMessageBox.Instance.tips.text;

        public static string Tips(int code) => Data.GetTipString(code);

        public void Dispose()
        {
            // Closed before the main screen goes, as on leaving the game (its OnDestroy shows the main screen).
            CollectUI.CloseImmediate();
            World.Dispose();
        }
    }
}
