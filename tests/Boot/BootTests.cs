/*
 * Drives the game's boot in a TestWorld and checks where it stops. Each test builds a world, calls
 * Boot, and steps frames with RunUntil or RunFrames until a screen appears: LoginUI,
 * UIPanelMessageBox or UIDialog. It then checks the files in the world's DataPath, PlayerPrefs and
 * the loaded data. A changed server comes from ServedCopy, which copies the shipped streaming
 * assets to a temp folder, raises the client or resource version in its version.txt, and is
 * deleted again in finally. Buttons are pressed through Host.Click. The last test runs the host as
 * separate dotnet processes on one data folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot as Engine.Start runs it: first-run copy, resource update, data and Lua, then the login
/// screen.
/// </summary>
public class BootTests
{
    /// <summary>
    /// Reads a whole file as text, so that shipped files can be compared with the copies the boot
    /// wrote into DataPath.
    /// </summary>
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

            // The first run stores "yes" under first_time_run; the failed-copy test below checks
            // that this key stays unset when the copy finds nothing.
            Assert.Equal("yes", PlayerPrefs.GetString("first_time_run"));
            // With nothing changed on the server, the crc.txt and version.txt in DataPath must
            // match the shipped files exactly.
            Assert.Equal(Read(TestWorld.RepoStreamingAssets, "crc.txt"), Read(world.DataPath, "crc.txt"));
            Assert.Equal(Read(TestWorld.RepoStreamingAssets, "version.txt"), Read(world.DataPath, "version.txt"));
            // Nothing changed on the server, so no bundle was downloaded: they are read from
            // streamingAssets.
            Assert.False(File.Exists(Path.Combine(world.DataPath, "data")));
            // An item found by its id shows that the data bundle was loaded.
            Assert.NotNull(Data.GetItem(2000001));
        }
    }

    [Fact]
    public void NewerResourceVersionDownloadsOnlyTheChangedFileAndRecordsItsCrc()
    {
        // ServedCopy(0, 1) keeps the client version and raises the resource number by one, so a
        // second line of 7 is served as 8.
        string served = ServedCopy(0, 1);
        // Rewriting lua gives it a crc different from the shipped one, so lua is the only file
        // whose crc differs; data keeps its crc and must not appear in DataPath.
        File.WriteAllText(Path.Combine(served, "lua"), "{\"hotfix\": \"\", \"main\": \"updated = true\"}");
        try
        {
            using (var world = new TestWorld(served))
            {
                world.Boot();
                world.RunUntil(() => LoginUI.Instance != null, "the login screen");

                Assert.Equal(File.ReadAllText(Path.Combine(served, "lua")), Read(world.DataPath, "lua"));
                Assert.False(File.Exists(Path.Combine(world.DataPath, "data")));
                // crc.txt parses into FileHashData, whose filehash list holds name and crc pairs;
                // Single fails the test if lua appears there zero or several times.
                FileHashData local = JsonUtility.FromJson<FileHashData>(Read(world.DataPath, "crc.txt"));
                FileHashData shipped = JsonUtility.FromJson<FileHashData>(Read(TestWorld.RepoStreamingAssets, "crc.txt"));
                string crc = local.filehash.Single(f => f.name == "lua").crc;
                Assert.NotEqual(shipped.filehash.Single(f => f.name == "lua").crc, crc);
                // The recorded crc must be the one the server gives for the served lua, not the
                // shipped value.
                Assert.Equal(world.Server.Crc("lua"), crc);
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
        using (var log = new LoginWorld.Log())
        {
            // Keeps the working address before the options point at one nothing listens on, so the
            // retry can be sent back to it.
            string live = world.Options.ResServer;
            world.Options.ResServer = TestWorld.UnusedAddress();
            world.Boot();
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the network error message");
            Assert.Equal("网络错误，请检查网络后重试！", UIPanelMessageBox.Instance.tips.text);
            Assert.True(LoginUI.Instance == null);

            // The address is set on the running Engine, since that is the field the retry pressed
            // next goes through.
            Engine.Instance.res_update_address = live;
            // The box binds its buttons in Start, on the frame after it opened.
            world.RunFrames(1);
            Host.Click(UIPanelMessageBox.Instance.btnSure.gameObject);
            world.RunUntil(() => LoginUI.Instance != null, "the login screen after OK");
            // Only the check that succeeded loads the data and starts Lua.
            Assert.Equal(1, log.Count("start load data"));
        }
    }

    [Fact]
    public void NewerClientVersionAsksForTheClientUpdate()
    {
        // ServedCopy(1, 0) appends ".1" to the client version, so "1.0" is served as "1.0.1", and
        // leaves the resource number as it is.
        string served = ServedCopy(1, 0);
        try
        {
            using (var world = new TestWorld(served))
            {
                world.Boot();
                world.RunUntil(() => UIPanelMessageBox.Instance != null, "the message box");
                Assert.Equal("需要下载安装最新客户端！", UIPanelMessageBox.Instance.tips.text);
                // Asking for a client update leaves the local version.txt as shipped.
                Assert.Equal(Read(TestWorld.RepoStreamingAssets, "version.txt"), Read(world.DataPath, "version.txt"));
            }
        }
        finally
        {
            Directory.Delete(served, true);
        }
    }

    [Fact]
    public void UpdateOverFiveMillionBytesAsksFirstAndCancelDownloadsNothing()
    {
        string served = ServedCopy(0, 1);
        // 5000001 bytes is one byte over five million, enough to make the boot ask before
        // downloading.
        File.WriteAllBytes(Path.Combine(served, "big"), new byte[5000001]);
        try
        {
            using (var world = new TestWorld(served))
            {
                world.Boot();
                world.RunUntil(() => UIDialog.Instance != null, "the download question");
                Assert.Equal("需要更新5M的资源文件，是否下载？", UIDialog.Instance.textContent.text);
                // btnSecond declines; the boot then shows the message box and writes no file named
                // big.
                Host.Click(UIDialog.Instance.btnSecond.gameObject);
                world.RunUntil(() => UIPanelMessageBox.Instance != null, "the message box");
                Assert.Equal("有新资源需要更新！", UIPanelMessageBox.Instance.tips.text);
                Assert.False(File.Exists(Path.Combine(world.DataPath, "big")));

                // OK checks again; accepting this time downloads and goes on to the login screen.
                world.RunFrames(1);
                Host.Click(UIPanelMessageBox.Instance.btnSure.gameObject);
                world.RunUntil(() => UIDialog.Instance != null, "the download question again");
                Host.Click(UIDialog.Instance.btnFirst.gameObject);
                world.RunUntil(() => LoginUI.Instance != null, "the login screen");
                // The full length shows the whole file reached DataPath after the second, accepted
                // question.
                Assert.Equal(5000001, new FileInfo(Path.Combine(world.DataPath, "big")).Length);
            }
        }
        finally
        {
            Directory.Delete(served, true);
        }
    }

    [Fact]
    public void FailedFirstRunCopyStopsTheBoot()
    {
        // A new empty folder with a unique name is used as streamingAssets, so the first-run copy
        // has nothing to copy.
        string empty = Path.Combine(Path.GetTempPath(), "game-empty-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(empty);
        try
        {
            using (var world = new TestWorld())
            {
                world.Options.StreamingAssetsPath = empty;
                world.Boot();
                // Sixty frames give the boot room to move on; the checks then show it set no
                // first_time_run key, opened no loading panel and made no Engine.
                world.RunFrames(60);
                Assert.False(PlayerPrefs.HasKey("first_time_run"));
                Assert.True(UIPanelNetLoading.Instance == null);
                Assert.True(Engine.Instance == null);
            }
        }
        finally
        {
            Directory.Delete(empty, true);
        }
    }

    [Fact]
    public void SecondStartWithTheSameDataFolderEntersTheGameAgain()
    {
        // Each start is its own process, as the README runs it: a static that one process already
        // set up is fresh in the next.
        using (var world = new TestWorld())
        {
            // Two hosts run one after the other on the same DataPath; the second starts from what
            // the first one left there.
            for (int run = 1; run <= 2; run++)
            {
                // Error output is redirected and read as well as standard output, so neither pipe
                // can fill up and stall the child.
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
                // GameHost.dll sits beside the test assembly; the arguments point it at this
                // world's data folder and servers.
                foreach (string arg in new[] { Path.Combine(System.AppContext.BaseDirectory, "GameHost.dll"), "--data", world.DataPath,
                    "--res-server", world.Options.ResServer, "--login-server", world.Options.LoginServer })
                {
                    start.ArgumentList.Add(arg);
                }
                var output = new StringBuilder();
                var entered = new ManualResetEventSlim();
                using (Process host = Process.Start(start))
                {
                    host.OutputDataReceived += (sender, e) =>
                    {
                        // Lines arrive on another thread, hence the lock; e.Data is null at the
                        // end of the stream.
                        lock (output) output.AppendLine(e.Data);
                        if (e.Data != null && e.Data.Contains("OnEnterGame")) entered.Set();
                    };
                    host.BeginOutputReadLine();
                    host.BeginErrorReadLine();
                    // Waits up to 60 s for a line containing OnEnterGame; either way the host and
                    // its child processes are killed before the result is checked.
                    bool ok = entered.Wait(System.TimeSpan.FromSeconds(60));
                    host.Kill(true);
                    host.WaitForExit();
                    lock (output) Assert.True(ok, "start " + run + " did not enter the game:\n" + output);
                }
            }
        }
    }

    /// <summary>A temporary copy of the shipped folder to serve, its versions raised by these steps.</summary>
    static string ServedCopy(int clientStep, int resStep)
    {
        // A GUID in the name gives each call its own folder, so tests running at once do not
        // collide.
        string served = Path.Combine(Path.GetTempPath(), "game-res-" + System.Guid.NewGuid().ToString("N"));
        CopyFolder(TestWorld.RepoStreamingAssets, served);
        // The first line of version.txt is the client version and the second the resource number;
        // any later lines are dropped by the rewrite.
        string[] version = Read(served, "version.txt").Split('\n');
        string client = version[0];
        if (clientStep > 0)
        {
            // A client step adds a version component: with step 1, "1.2" becomes "1.2.1".
            client += "." + clientStep;
        }
        // The resource number is raised by resStep, and the file is rewritten as two lines each
        // ending in a newline.
        File.WriteAllText(Path.Combine(served, "version.txt"), client + "\n" + (int.Parse(version[1]) + resStep) + "\n");
        return served;
    }

    static void CopyFolder(string from, string to)
    {
        // Copies every file in all subfolders, keeping their relative paths; File.Copy throws on
        // an existing target, which the fresh folder avoids.
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }
}
