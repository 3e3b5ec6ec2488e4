/*
 * Loads assets and scenes from AssetBundles kept in per-type subfolders (res, ui, scene, or the
 * root for other), preferring a copy under Engine.datapath and falling back to StreamingAssets. A
 * path like UI/Login/LoginPanel is flattened to the bundle name ui_login_loginpanel, and the asset
 * inside is looked up by its last segment. Bundles are cached by name in a static dictionary, and
 * manifests read by InitLoadManifest let LoadAssetBundle pull in dependencies; until
 * InitLoadManifest runs, no dependencies are loaded. GC unloads cached bundles except the names
 * that Init puts in keepBundles.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ResourceMgr
{ 
    public enum EResType
    {
        other,
        res,
        scene,
        ui,
    }

    /// <summary>
    /// Holds flattened bundle names that GC(false) leaves loaded.
    /// </summary>
    private static HashSet<string> keepBundles = new HashSet<string>();
     
    private static AssetBundleManifest res_manifest = null;
    private static AssetBundleManifest ui_manifest = null;
    private static AssetBundleManifest scene_manifest = null;

    public static T LoadRes<T>(string full_path) where T : UnityEngine.Object
    {
        return Load<T>(EResType.res, full_path);
    } 

    public static T LoadUI<T>(string full_path) where T : UnityEngine.Object
    { 
        return Load<T>(EResType.ui, full_path);
    } 
     
    public static AssetBundle LoadScene(string full_path)
    {  
        return LoadBundle(EResType.scene, full_path);
    } 

    public static byte[] LoadLua(string luaFileName)
    {
        // The Lua bundle sits at the root as lua, and each script is an asset named by
        // luaFileName.
        var textAsset = LoadBundle(EResType.other, "Lua").LoadAsset<TextAsset>(luaFileName);

        return textAsset.bytes;
    }

    //load outside the bundle 
    public static string LoadExternFileText(string filePathName,System.Text.Encoding encoding)
    {
        // Reads only from Engine.datapath, with no StreamingAssets fallback, so version.txt and
        // crc.txt must already exist there.
        filePathName = Path.Combine(Engine.datapath, filePathName);

        return File.ReadAllText(filePathName, encoding);
    }
    static Dictionary<string, UnityEngine.Object> resCaches = new Dictionary<string, UnityEngine.Object>();
    public static T Load<T>(EResType resType, string full_path) where T : UnityEngine.Object
    {

        // The asset name keeps its case and is only the last segment, while the bundle name is the
        // whole path lowercased. The method returns null when the bundle cannot be loaded.
        string file_name = Path.GetFileName(full_path);

        AssetBundle bundle = LoadBundle(resType, full_path);
        if (bundle != null)
        {
            return bundle.LoadAsset<T>(file_name);
        }

        return default(T);
    } 

    public static AssetBundle LoadBundle(EResType resType, string full_path)
    {
        if (string.IsNullOrEmpty(full_path))
        {
            return null;
        }
        full_path = MakePathBundleName(full_path);

        return LoadAssetBundle(resType, full_path);
    }

    public static string MakePathBundleName(string full_path)
    {
        // Example: SpriteAtlas/UICommon becomes spriteatlas_uicommon, the name that Init keeps.
        return full_path.Replace('/', '_').Replace('\\', '_').ToLower();
    }


    static Dictionary<string, AssetBundle> bundleCaches = new Dictionary<string, AssetBundle>();
    private static string SearchBundlePathName(EResType typeDir, string bundle_file_name)
    {
        return CheckResPathName(typeDir != EResType.other ? Path.Combine(typeDir.ToString(), bundle_file_name) : bundle_file_name);
    }

    private static string CheckResPathName(string file_name)
    {
        string data_path = Engine.datapath;
        // Only the datapath copy is checked; the StreamingAssets path is returned unchecked, so a
        // file absent from both fails in AssetBundle.LoadFromFile.
        if (!File.Exists(Path.Combine(Engine.datapath, file_name)))
        {
            data_path = Application.streamingAssetsPath;
        }
        return Path.Combine(data_path, file_name);
    }

    static AssetBundle LoadAssetBundle(EResType typeDir, string bundle_file_name)
    { 
        AssetBundle bundle = null;
        //检查缓存
        if (bundleCaches.TryGetValue(bundle_file_name, out bundle))
        { 
            return bundle;
        } 
        //载入AB
        bundle = AssetBundle.LoadFromFile(SearchBundlePathName(typeDir , bundle_file_name));
        // A null result is cached too, so a missing bundle is not retried until GC clears the
        // cache. Caching before the dependency loop also lets a dependency that points back at
        // this bundle hit the cache instead of recursing.
        bundleCaches.Add(bundle_file_name, bundle);

        if (bundle != null)
        {
            AssetBundleManifest manifest = null;
            switch (typeDir)
            {
                case EResType.scene:
                    manifest = scene_manifest;
                    break;
                case EResType.res:
                    manifest = res_manifest;
                    break;
                case EResType.ui:
                    manifest = ui_manifest;
                    break;
            }
            if (manifest != null)
            {
                // Dependencies are looked up in the same type folder and go through this method,
                // so each one is loaded and cached only once.
                foreach (var dependency_name in manifest.GetAllDependencies(bundle_file_name))
                {
                    Debug.Log("load dependency " + dependency_name);
                    if (!string.IsNullOrEmpty(dependency_name))
                    {
                        LoadAssetBundle(typeDir, dependency_name);
                    }
                }
            }
            return bundle;
        }
        Debug.LogError("Could not load res " + bundle_file_name);
        return null;
    }

    public static void GC(bool all = false)
    {
        if (!all)
        {
            var newBundleCache = new Dictionary<string, AssetBundle>();
            foreach (var kv in bundleCaches)
            {
                if (keepBundles.Contains(kv.Key))
                {
                    newBundleCache.Add(kv.Key, kv.Value);
                    continue;
                }
                if (null != kv.Value)
                {
                    // Unload(false) releases the bundle but keeps the assets already loaded from
                    // it.
                    kv.Value.Unload(false);
                }
            } 
            // Kept bundles move into a fresh dictionary because the one being enumerated cannot be
            // changed inside the loop.
            bundleCaches = newBundleCache;
        }
        else
        {
            // The all flag ignores keepBundles and unloads every cached bundle.
            foreach (var kv in bundleCaches)
            {
                if (null != kv.Value)
                {
                    kv.Value.Unload(false);
                }
            } 
            bundleCaches.Clear();
        } 
        resCaches.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
     

    public static void Init()
    { 
        keepBundles.Add(MakePathBundleName("SpriteAtlas/UICommon"));
    }

    //虽然文件更新了，但实际上最后加载的还是unity引用管理器里的缓存文件
    //要手动卸载这个文件，这样才没有问题
    public static void InitLoadManifest()
    {
        // Each manifest sits in a bundle named after its folder; Unload(false) keeps the loaded
        // manifest object usable afterwards.
        AssetBundle asset = AssetBundle.LoadFromFile(SearchBundlePathName(EResType.ui, "ui"));
        if (asset != null)
        {
            ui_manifest = asset.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            asset.Unload(false);
        }
        asset = AssetBundle.LoadFromFile(SearchBundlePathName(EResType.res, "res"));
        if (asset != null)
        {
            res_manifest = asset.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            asset.Unload(false);
        }
        asset = AssetBundle.LoadFromFile(SearchBundlePathName(EResType.scene, "scene"));
        if (asset != null)
        {
            scene_manifest = asset.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            asset.Unload(false);
        }
    }
    
}
