extern alias server;

using System;
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using ServerId = server::PBProtocol.PBProtocol;

/// <summary>
/// A logged-in world for the screens of the collection, buffs and settings: the start, the
/// guest auto-login of the login screen, up to the main screen; and the requests the server got.
/// </summary>
public sealed class ScreenSession : IDisposable
{
    public readonly TestWorld World = new TestWorld();
    public readonly ConcurrentQueue<Tuple<ServerId, object>> Requests = new ConcurrentQueue<Tuple<ServerId, object>>();
    public string User;

    public ScreenSession()
    {
        World.Server.Received += (user, id, msg) => Requests.Enqueue(Tuple.Create(id, msg));
    }

    /// <summary>Boots and waits for the main screen, as after a guest's login.</summary>
    public ScreenSession LogIn()
    {
        World.Boot();
        World.RunUntil(() => UI.Instance != null && CacheMgr.Instance.player.playerInfo != null, "the main screen");
        User = LoginUI.username;
        return this;
    }

    /// <summary>The requests of that id the server got, in order.</summary>
    public T[] Got<T>(ServerId id)
    {
        return Requests.Where(r => r.Item1 == id).Select(r => (T)r.Item2).ToArray();
    }

    /// <summary>The main screen shows (its CanvasGroup takes input and is opaque).</summary>
    public static bool MainScreenShows()
    {
        CanvasGroup group = UI.Instance.GetComponent<CanvasGroup>();
        return group.alpha == 1 && group.blocksRaycasts;
    }

    public void Dispose()
    {
        // Closed before the main screen goes, as on leaving the game (its OnDestroy shows the main screen).
        CollectUI.CloseImmediate();
        World.Dispose();
    }
}
