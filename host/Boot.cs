using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// What the boot scene would hold. The start and the tests both create the world through here,
    /// so a test runs exactly what the start runs.
    /// </summary>
    public static class Boot
    {
        /// <summary>
        /// Points the Application paths at the options' folders and creates the Engine object, the
        /// UI canvas, API and AdManager. Frames are run by the caller; Engine.Start does the rest.
        /// </summary>
        public static void CreateWorld(Options o)
        {
            Directory.CreateDirectory(o.DataPath);
            Host.SetPaths(o.DataPath, o.StreamingAssetsPath);

            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<UIMgr>();

            GameObject api = new GameObject("API");
            api.AddComponent<API>();

            GameObject ad = new GameObject("AdManager");
            ad.AddComponent<AdManager>();
            // Nothing in AdManager keeps it across the scene load; the boot scene holds it for the whole run.
            Object.DontDestroyOnLoad(ad);

            GameObject engineObject = new GameObject("Engine");
            Engine engine = engineObject.AddComponent<Engine>();
            engine.res_update_address = o.ResServer;
            engine.serverAddress = o.LoginServer;
        }
    }
}
