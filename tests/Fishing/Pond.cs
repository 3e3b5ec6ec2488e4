using System.IO;
using UnityEngine;

/// <summary>
/// Scene 1 as the game's pond scene would hold it (tests/Fishing/pond.json, in the stand-in's
/// bundle format): the main camera with its blur, GameMap with the fish prefab and spawn points,
/// and Player with its rod, float and rope. The scene is not written, so the round's tests build it.
/// </summary>
public static class Pond
{
    static readonly string BundlePath = Path.Combine(TestWorld.RepoStreamingAssets, "..", "tests", "Fishing", "pond.json");

    /// <summary>
    /// Boots; once the boot has loaded scene 1 and opened the login screen (before the guest login
    /// is through), builds the pond as the scene holds it; then waits for the main screen.
    /// </summary>
    public static GameObject Enter(TestWorld world)
    {
        world.Boot();
        world.RunUntil(() => LoginUI.Instance != null, "the login screen, after scene 1");
        AssetBundle bundle = AssetBundle.LoadFromFile(Path.GetFullPath(BundlePath));
        GameObject pond = Object.Instantiate(bundle.LoadAsset<GameObject>("Pond"));
        world.RunUntil(() => UI.Instance != null, "the main screen after the guest login");
        return pond;
    }

    /// <summary>The logged-in player's name on the stand-in server.</summary>
    public static string UserName(TestWorld world)
    {
        return world.Server.OnlinePlayers[0].UserName;
    }

    public static FishingRod Rod { get { return Player.Instance.rod; } }

    public static GameObject BtnGo { get { return UI.Instance.btnGo.gameObject; } }

    /// <summary>Runs until the server's fish are in the pond and the rod is built.</summary>
    public static void Ready(TestWorld world, int fishCount)
    {
        world.RunUntil(() => GameMap.Instance.actors.Count == fishCount && Rod.isInited, "the pond's fish and the rod");
    }

    /// <summary>A press of the main screen's press area (btnGo), held down.</summary>
    public static void Press()
    {
        Host.PointerDown(BtnGo);
    }

    public static void Release()
    {
        Host.PointerUp(BtnGo);
    }

    /// <summary>A press and release, then the frames until the float lies in the water.</summary>
    public static void Cast(TestWorld world)
    {
        Press();
        Release();
        world.RunUntil(() => Player.Instance.isFishing, "the float in the water");
    }

    public static BT2.Node_StateMachineFish.EState State(Fish fish)
    {
        return ((fish.ai as BT2.Node_StateMachineFish).current_state as Node_StateFishBase).state;
    }
}
