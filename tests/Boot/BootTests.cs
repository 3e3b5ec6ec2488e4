using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot as Engine.Start runs it: first-run copy, resource update, data and Lua, then the login
/// screen.
/// </summary>
public class BootTests
{
    static string Read(string folder, string name)
    {
        return File.ReadAllText(Path.Combine(folder, name));
    }

    [Fact]
    public void FreshStartCopiesTheShippedFilesAndReachesTheLoginScreen()
    {
        using (var world = new TestWorld())
        {
            world.Boot();
            world.RunUntil(() => LoginUI.Instance != null, "the login screen");

            Assert.Equal("yes", PlayerPrefs.GetString("first_time_run"));
            Assert.Equal(Read(TestWorld.RepoStreamingAssets, "crc.txt"), Read(world.DataPath, "crc.txt"));
            Assert.Equal(Read(TestWorld.RepoStreamingAssets, "version.txt"), Read(world.DataPath, "version.txt"));
            // Nothing changed on the server, so no bundle was downloaded: they are read from
            // streamingAssets.
            Assert.False(File.Exists(Path.Combine(world.DataPath, "data")));
            Assert.NotNull(Data.GetItem(2000001));
        }
    }

    [Fact]
    public void NewerResourceVersionDownloadsOnlyTheChangedFileAndRecordsItsCrc()
    {
        string served = Path.Combine(Path.GetTempPath(), "game-res-" + System.Guid.NewGuid().ToString("N"));
        CopyFolder(TestWorld.RepoStreamingAssets, served);
        string[] version = Read(served, "version.txt").Split('\n');
        File.WriteAllText(Path.Combine(served, "version.txt"), version[0] + "\n" + (int.Parse(version[1]) + 1) + "\n");
        File.WriteAllText(Path.Combine(served, "lua"), "{\"hotfix\": \"\", \"main\": \"updated = true\"}");
        try
        {
            using (var world = new TestWorld(served))
            {
                world.Boot();
                world.RunUntil(() => LoginUI.Instance != null, "the login screen");

                Assert.Equal(File.ReadAllText(Path.Combine(served, "lua")), Read(world.DataPath, "lua"));
                Assert.False(File.Exists(Path.Combine(world.DataPath, "data")));
                FileHashData local = JsonUtility.FromJson<FileHashData>(Read(world.DataPath, "crc.txt"));
                FileHashData shipped = JsonUtility.FromJson<FileHashData>(Read(TestWorld.RepoStreamingAssets, "crc.txt"));
                string crc = local.filehash.Single(f => f.name == "lua").crc;
                Assert.NotEqual(shipped.filehash.Single(f => f.name == "lua").crc, crc);
                Assert.Equal(world.ServedCrc("lua"), crc);
                Assert.Equal(Read(served, "version.txt"), Read(world.DataPath, "version.txt"));
            }
        }
        finally
        {
            Directory.Delete(served, true);
        }
    }

    [Fact]
    public void UnreachableResourceServerShowsTheNetworkErrorAndOkRetries()
    {
        using (var world = new TestWorld())
        {
            string live = world.Options.ResServer;
            world.Options.ResServer = TestWorld.UnusedAddress();
            world.Boot();
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the network error message");
            Assert.Equal("网络错误，请检查网络后重试！", UIPanelMessageBox.Instance.tips.text);
            Assert.True(LoginUI.Instance == null);

            Engine.Instance.res_update_address = live;
            // The box binds its buttons in Start, on the frame after it opened.
            world.RunFrames(1);
            Host.Click(UIPanelMessageBox.Instance.btnSure.gameObject);
            world.RunUntil(() => LoginUI.Instance != null, "the login screen after OK");
        }
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
