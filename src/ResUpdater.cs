/*
 * Downloads updated resource files from a server into Engine.datapath through a coroutine started
 * at CheckUpdate. CheckUpdate compares the client and resource version lines of the local
 * version.txt against the server's copy. It stops on a client mismatch and otherwise runs
 * UpdateRes when the resource version differs. UpdateRes compares per-file CRC lists (crc.txt,
 * JSON of FileHashData), downloads new or changed files with retries, and rewrites the local
 * crc.txt. The new version.txt is saved only if result is still Success afterwards; OnGUI draws
 * progress_text and progress_value, and the caller reads result once the coroutine ends.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// JSON layout of crc.txt, read and written with JsonUtility, which needs the Serializable
/// attribute and public fields. name is a path relative to both datapath and the versioned server
/// folder, crc is only compared as a string, and size is summed against the 5,000,000 threshold.
/// </summary>
[Serializable]
public class FileHashData  
{
    [Serializable]
    public class FileHash
    {
        public string name;
        public string crc;
        public int size;
    }

    public FileHash[] filehash;
}

public class ResUpdater : MonoBehaviour
{
    public class CustomCertificateHandler : CertificateHandler
    {
        static readonly string PUB_KEY = ""; /* 不校验证书的setssl */
        protected override bool ValidateCertificate(byte[] certificateData)
        { 
            return true;
        }
    }

    public enum EUpdateResult
    {
        Success,
        NetError,
        UserCanceled,
        Exception,
        NeedClientUpdate
    }

    private string datapath { get { return Engine.datapath; } }
    private string res_update_server { get { return Engine.Instance.res_update_address; } }

    /// <summary>
    /// resVersion is set only in CheckUpdate, so UpdateRes must run after it; with server S and
    /// resVersion 1.2 this gives S/1.2/Android.
    /// </summary>
    public string res_update_server_path
    {
        get
        {
            return res_update_server + "/" + resVersion+ "/Android";
        }
    } 
     

    /// <summary>
    /// Filled from the first and second lines of the server's version.txt.
    /// </summary>
    public string clientVersion;
    public string resVersion;

    /// <summary>
    /// Read by OnGUI every frame; progress_value rises from 0 to 1 as files are handled.
    /// </summary>
    string progress_text = "";
    float progress_value = 0;

    /// <summary>
    /// Becomes true as soon as the resource versions differ, whether or not the download then
    /// succeeds.
    /// </summary>
    public bool hasNewResVersion = false;

    /// <summary>
    /// Outcome of the last CheckUpdate run; UpdateRes can replace the Success that is set before it
    /// runs.
    /// </summary>
    public EUpdateResult result;

    //判断文件头是否BOM
    private byte[] checkUTF8BOM(byte[] bytes)
    {
        // Returns the same array when it has no leading EF BB BF, otherwise a copy without those
        // three bytes. Without this, UTF8.GetString would keep a U+FEFF character at the start of
        // the first line, so the client version would never match and the JSON could fail to
        // parse.
        byte[] utf8bom = bytes;
        //这是一个UTF8文件
        if (utf8bom != null && utf8bom.Length >= 3 && utf8bom[0] == 0xEF && utf8bom[1] == 0xBB && utf8bom[2] == 0xBF)
        {
            //获取没有BOM数据的txt内容
            utf8bom = new byte[bytes.Length - 3];
            System.Array.Copy(bytes, 3, utf8bom, 0, utf8bom.Length);
        }
        return utf8bom;
    }
    public IEnumerator CheckUpdate()
    {
        //检查目前版本
        progress_text = "检查客户端版本";
        // The local file has the installed client version on line one and the resource version on
        // line two, the same layout as the server copy.
        var version_file = ResourceMgr.LoadExternFileText("version.txt",System.Text.Encoding.UTF8);
        var localreader = new System.IO.StringReader(version_file);
        var current_client_version = localreader.ReadLine();
        var current_res_version = localreader.ReadLine();

        Debug.Log("check server version file...");
       
        var url = new Uri(res_update_server + "/version.txt");
        Debug.Log(url);
        //发送请求 下载版本文件
        using(var req = UnityWebRequest.Get(url))
        { 

            yield return req.SendWebRequest();
            // A failed request ends with NetError before anything is written locally.
            if (req.isNetworkError || req.isHttpError)
            {
                Debug.LogError(req.error);
                result = EUpdateResult.NetError;
                Debug.LogError(req.error);
                yield break;
            }
            // C# forbids yield inside a try that has a catch, so the request is awaited above it,
            // and only decoding and reading happen in here.
            try
            { 
                //根据当前版本判断是否是可行的更新
                version_file = System.Text.Encoding.UTF8.GetString(checkUTF8BOM(req.downloadHandler.data));
                var reader = new System.IO.StringReader(version_file);
                clientVersion = reader.ReadLine();
                resVersion = reader.ReadLine();
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
                result = EUpdateResult.Exception;
                Debug.LogException(e);
                yield break;
            }
        }
        //资源服务器的版本需要和客户端一致
        if (clientVersion != current_client_version)
        {
            Debug.LogFormat("需要更新客户端 {0} {1}", clientVersion, current_client_version);
            // Returns before any resource download and leaves the local version.txt unchanged.
            result = EUpdateResult.NeedClientUpdate;
            yield break;
        }

        //所有更新前的准备工作如果成功
        result = EUpdateResult.Success;


        


        //更新游戏内容
        if (resVersion != current_res_version)
        {
            Debug.Log("开始更新资源");
            hasNewResVersion = true;
            // Waits for the nested coroutine to finish, so result below reflects its outcome.
            yield return StartCoroutine(UpdateRes()); 
        }
        else
        {
            Debug.Log("无需更新资源");
        }
        // After a cancel or a network failure, the old resource version is kept. The next run
        // compares again and downloads only files whose CRC still differs.
        if (result == EUpdateResult.Success)
        {
            File.WriteAllText(Path.Combine(this.datapath, "version.txt"), version_file);
        }
    }

    IEnumerator UpdateRes()
    {
        
        progress_text = "检查资源"; 
        var local_text = ResourceMgr.LoadExternFileText("crc.txt", System.Text.Encoding.UTF8);
        // The local crc.txt must exist and parse; duplicate names collapse to the last entry.
        var localData = JsonUtility.FromJson<FileHashData>(local_text); 
        Dictionary<string, FileHashData.FileHash> localFileDic = new Dictionary<string, FileHashData.FileHash>();
        foreach (var fh in localData.filehash)
        {
            localFileDic[fh.name] = fh;
        }
        Dictionary<string, FileHashData.FileHash> serverFileDic = new Dictionary<string, FileHashData.FileHash>();

        //需要更新的资源
        using (var req = UnityWebRequest.Get(res_update_server_path + "/crc.txt"))
        { 
            yield return req.SendWebRequest();
            if (req.isHttpError || req.isNetworkError)
            {
                Debug.LogError(req.error);
                result = EUpdateResult.NetError;
                Debug.LogError(req.error);
                yield break;
            }
            // The list comes from the versioned folder, so it describes the files of resVersion.
            FileHashData serverData = JsonUtility.FromJson<FileHashData>(System.Text.Encoding.UTF8.GetString(checkUTF8BOM(req.downloadHandler.data)));
            foreach (var fh in serverData.filehash)
            {
                serverFileDic[fh.name] = fh;
            }
        }
       
        List<string> needUpdateFiles = new List<string>();
        int needSize = 0;
        foreach (var sf in serverFileDic)
        {
            // Names that resolve outside datapath are logged and never downloaded.
            if (!IsInsideDataPath(sf.Key))
            {
                Debug.LogError("Invalid resource file name: " + sf.Key);
                continue;
            }
            // A file is fetched when it is new or its CRC string differs; entries known only
            // locally stay in the dictionary.
            if (!localFileDic.ContainsKey(sf.Key) || localFileDic[sf.Key].crc != sf.Value.crc)
            {
                needUpdateFiles.Add(sf.Key);
                needSize += sf.Value.size;
            }
        }

        Debug.LogFormat("需要下载文件数量{0}，大小{1}", needUpdateFiles.Count, needSize);


        if (needUpdateFiles.Count > 0)
        { 
            bool dialogOpen = false;
            bool download = true;
            //文件尺寸大于5M需要询问用户 
            if (needSize > 5000000)
            {
                // Example: three files of 2,000,000 bytes total 6,000,000, which is above the
                // limit, so the dialog shows 6M (integer division). A total at or below 5,000,000
                // downloads without asking.
                dialogOpen = true;
                download = false;
                UIDialog.Open(string.Format("需要更新{0}M的资源文件，是否下载？" , needSize/1000000),new string[] {"确定" , "取消" } , ()=> { dialogOpen=false;download=true; } , ()=> { dialogOpen = false; download = false; });
                // Polled once a second until a callback clears dialogOpen; only the first button
                // sets download to true.
                while (dialogOpen)
                {
                    yield return new WaitForSeconds(1);
                }
            }
           if(!download)
            {
                result = EUpdateResult.UserCanceled; 
                yield break;
            }
            progress_text = "更新资源"; 

            int count = 0;
            foreach (var f in needUpdateFiles)
            {
                Debug.Log("下载文件：" + f);
                int tryCount = 0;
                bool downloadSuccess = false;
                // Each file gets up to five attempts, with a half-second pause after each failure.
                while (!downloadSuccess && tryCount < 5)
                {
                    using (var req = UnityWebRequest.Get(res_update_server_path + "/" + f))
                    {
                        yield return req.SendWebRequest();
                        if (req.isNetworkError || req.isHttpError)
                        {
                            Debug.LogError(req.error);
                            tryCount++;
                            yield return new WaitForSeconds(0.5f);
                        }
                        else
                        {
                            downloadSuccess = true;

                            var data = req.downloadHandler;
                            // f is relative and already passed IsInsideDataPath; missing
                            // subfolders are created before writing.
                            string file_path = Path.Combine(this.datapath, f); 
                            string file_dir = Path.GetDirectoryName(file_path);
                            if (!Directory.Exists(file_dir))
                            {
                                Directory.CreateDirectory(file_dir);
                            } 
                            File.WriteAllBytes(file_path, data.data); 
                             
                            // The entry is updated right after each write so that a later failure
                            // still saves progress. An existing entry gets only the new crc.
                            if (localFileDic.ContainsKey(f))
                                localFileDic[f].crc = serverFileDic[f].crc; 
                            else
                                localFileDic[f] = serverFileDic[f];
                        }
                    }
                }
                count++;
                // Counts each finished file, successful or not; 3 of 4 gives 0.75, which OnGUI
                // shows as 75%.
                progress_value = (float)count / (float)needUpdateFiles.Count;
                if (!downloadSuccess)
                {
                    // Saves the CRCs of files already written before giving up, so they are not
                    // fetched again.
                    SaveLocalFileHash(localFileDic);
                    result = EUpdateResult.NetError;
                    yield break;
                }
            }
        }

        // Also runs when nothing needed downloading, rewriting crc.txt from the local dictionary.
        SaveLocalFileHash(localFileDic);

    }

    private bool IsInsideDataPath(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        try
        {
            // Both paths are made absolute so segments like .. are resolved; an empty datapath
            // falls back to the current directory.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(this.datapath) ? "." : this.datapath);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            // The trailing separator stops a sibling from matching: with base /a/data, the name
            // ../data2/x resolves to /a/data2/x, which starts with /a/data but not with /a/data/.
            // A name that resolves to the base folder itself also fails.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(prefix, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Path errors, such as invalid characters, reject the name.
            return false;
        }
    }

    private void SaveLocalFileHash(Dictionary<string, FileHashData.FileHash> files)
    {
        FileHashData localData = new FileHashData();  
        // Entries follow dictionary enumeration order. Encoding.UTF8 writes a BOM, which
        // File.ReadAllText detects when LoadExternFileText reads the file back.
        localData.filehash = new List<FileHashData.FileHash>(files.Values).ToArray(); 
        File.WriteAllText(Path.Combine(this.datapath, "crc.txt"), JsonUtility.ToJson(localData), System.Text.Encoding.UTF8);
         
    }

    void OnGUI()
    { 
        GUILayout.Label(string.Format("{0}", progress_text));
        // The percentage appears only after the first file has been counted.
        if (progress_value > 0)
        {
            GUILayout.Label(string.Format("{0}%", (int)(progress_value * 100)));
        }
    }
}
