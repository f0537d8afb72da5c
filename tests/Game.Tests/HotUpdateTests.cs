/*
 * Tests downloading from a local update server and loading asset bundles. A server started on a
 * temporary folder serves files from its platform subfolder. Downloader saves them under
 * HUtils.DataPath and reports start, progress, success or failure through callbacks. WriteBundles
 * puts a dependency manifest, bundle files and an asset list into the data path and loads the
 * manifest. After that, MultiABMgr, AssetLoader and ABResManager load, cache and unload bundles.
 * Every test boots the game first, so the data path and singletons are ready.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HotUpdateTests : LoggedTests
    {
        // Downloads take real time while frames count simulated time: step frames against the wall clock.
        static bool StepUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                // Gives up after ten seconds of real time, so a stuck download fails the test
                // instead of hanging it.
                if (watch.Elapsed.TotalSeconds > 10)
                    return false;
                Engine.Step();
                // Sleeps briefly so the download makes real progress between frames.
                Thread.Sleep(1);
            }
            return true;
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// A new folder name for each test, so tests never see each other's files.
        /// </summary>
        static string ServerFolder() => Path.Combine(Path.GetTempPath(), "UpdateServerTest-" + Guid.NewGuid().ToString("N"));

        // Events of one download: "start", "success <savePath>" or "fail <reason>"; progress values apart.
        static List<string> Download(string path, List<float> progress = null)
        {
            var log = new List<string>();
            var d = new Downloader(path)
            {
                onDownloadStart = i => log.Add("start"),
                onDownloading = i => progress?.Add(i.progress),
                onDownloadSuccess = i => log.Add("success " + i.savePath),
                onDownloadFailed = e => log.Add("fail " + e),
            };
            d.StartDownload();
            // Two entries mean "start" plus one ending event.
            Assert.True(StepUntil(() => log.Count > 1), "download did not end");
            return log;
        }

        [Fact]
        public void DownloaderFetchesFilesFromTheUpdateServer()
        {
            TestGame.Boot();
            string folder = ServerFolder(), body = new string('x', 200000);
            // A 200000-character body is large enough to produce several progress reports.
            Write(folder + "/Android/AI/Bot.unity3d", body);
            // The server folder has a platform subfolder, and requested paths are relative to it.
            Write(folder + "/Android/ResourceData.json", "[{\"abPath\":\"AI/Bot.unity3d\",\"assetName\":\"Bot\",\"abName\":\"bot\",\"chapter\":2}]");
            using (UpdateServer server = UpdateServer.Start(folder, 0))
            {
                Downloader.serverUrl = server.Url;
                var progress = new List<float>();
                List<string> log = Download("AI/Bot.unity3d", progress);
                Assert.Equal(new[] { "start", "success " + Path.Combine(HUtils.DataPath + "AI", "Bot.unity3d") }, log);
                // Progress is reported more than once, never goes down, and ends at exactly 1.
                Assert.True(progress.Count > 1 && progress.Last() == 1f);
                Assert.Equal(progress.OrderBy(p => p), progress);
                Assert.Equal(body, File.ReadAllText(HUtils.DataPath + "AI/Bot.unity3d"));

                // A file at the root lands in the data path, where ResMgr reads the asset list.
                Assert.StartsWith("success", Download("ResourceData.json")[1]);
                // Chapter 2 can only come from the downloaded list, which proves it replaced the
                // list ResMgr reads.
                Assert.Equal(2, Singleton<ResMgr>.Instance.GetAssetInfoByAssetName("Bot").chapter);

                log = Download("AI/Missing.unity3d");
                Assert.Equal("start", log[0]);
                Assert.StartsWith("fail ", log[1]);
                // A missing file fails with the server's 404 and leaves no partial file behind.
                Assert.Contains("404", log[1]);
                Assert.False(File.Exists(HUtils.DataPath + "AI/Missing.unity3d"));
            }
            // Deleted only after the server is disposed, since the folder is still being served
            // until then.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ANewVersionReplacesTheFileAndAFailedDownloadKeepsIt()
        {
            TestGame.Boot();
            string folder = ServerFolder(), local = HUtils.DataPath + "Config/v.txt";
            Write(folder + "/Android/Config/v.txt", "new");
            // The old content is longer than the new one. Reading back exactly "new" shows the
            // file was replaced, with no old tail left over.
            Write(local, "old version, longer than the new one");
            using (UpdateServer server = UpdateServer.Start(folder, 0))
            {
                Downloader.serverUrl = server.Url;
                Download("Config/v.txt");
                Assert.Equal("new", File.ReadAllText(local));
            }
            // The server is gone: the request fails, the file stays as it was.
            Assert.StartsWith("fail ", Download("Config/v.txt")[1]);
            Assert.Equal("new", File.ReadAllText(local));
            Directory.Delete(folder, true);
        }

        // The manifest bundle (named after the platform) and the asset list in the data path; bundles by path.
        static void WriteBundles(params (string path, string assets, string abName)[] bundles)
        {
            // The manifest is a file named after the platform at the data path root. In it, both
            // prefab bundles depend on the mat bundle.
            Write(HUtils.DataPath + "Android", "{\"dependencies\": {\"prefab/bot.unity3d\": [\"depends/mat.unity3d\"], \"prefab/ghost.unity3d\": [\"depends/mat.unity3d\"]}}");
            foreach (var b in bundles)
                Write(HUtils.DataPath + b.path, "{\"assets\": " + b.assets + "}");
            // Every bundle is listed in chapter 1, with its asset name equal to its bundle name.
            Write(HUtils.DataPath + "ResourceData.json", "[" + string.Join(",", bundles.Select(b =>
                "{\"abPath\":\"" + b.path + "\",\"assetName\":\"" + b.abName + "\",\"abName\":\"" + b.abName + "\",\"chapter\":1}")) + "]");
            // One frame is enough for the manifest coroutine to finish. Bundle loading below
            // depends on it.
            GamePlay.Instance.StartCoroutine(ABManifestLoader.GetInstance().LoadManifestFile());
            Engine.Step();
            Assert.True(ABManifestLoader.GetInstance().IsLoadFinish);
        }

        static MultiABMgr Load(string abPath, Action<string> onAll, Action<UnityEngine.Object, object[]> onAsset)
        {
            // The bundle path is also passed as the callback argument, so onAsset receives it as
            // args[0].
            var mgr = new MultiABMgr("prefab", abPath, onAll, new object[] { abPath }, onAsset, true);
            GamePlay.Instance.StartCoroutine(mgr.LoadAssetBundle(abPath));
            return mgr;
        }

        /// <summary>
        /// Each tuple holds a bundle path, the bundle's asset JSON and the asset name. An object
        /// asset loads as a GameObject, and a string asset loads as a TextAsset.
        /// </summary>
        static readonly (string, string, string) Bot = ("prefab/bot.unity3d", "{\"Bot\": {\"fields\": {}}}", "Bot");
        static readonly (string, string, string) Ghost = ("prefab/ghost.unity3d", "{\"Ghost\": \"boo\"}", "Ghost");
        static readonly (string, string, string) Mat = ("depends/mat.unity3d", "{\"Mat\": \"red\"}", "Mat");

        [Fact]
        public void MultiABMgrLoadsABundleAfterItsDependency()
        {
            TestGame.Boot();
            WriteBundles(Bot, Mat);
            Dictionary<string, AssetBundle> dic = Singleton<ResMgr>.Instance.SingleABDic;
            List<string> atComplete = null;
            UnityEngine.Object asset = null;
            object[] args = null;
            // Copies the loaded-bundle keys at the moment onAll fires, to check what was already
            // loaded by then.
            Load("prefab/bot.unity3d", ab => atComplete = dic.Keys.ToList(), (o, a) => { asset = o; args = a; });
            Assert.True(Engine.RunUntil(() => asset != null, 2));
            // The dependency is already in the dictionary when completion fires.
            Assert.Contains("depends/mat.unity3d", atComplete);
            Assert.Equal("Bot", ((GameObject)asset).name);
            Assert.Equal("prefab/bot.unity3d", args[0]);
            Assert.Contains(dic["prefab/bot.unity3d"], AssetBundle.GetAllLoadedAssetBundles());
            Assert.Contains(dic["depends/mat.unity3d"], AssetBundle.GetAllLoadedAssetBundles());
        }

        [Fact]
        public void ATakenAssetReleasesItsBundleAndASharedDependencyLoadsOnce()
        {
            TestGame.Boot();
            WriteBundles(Bot, Ghost, Mat);
            Dictionary<string, AssetBundle> dic = Singleton<ResMgr>.Instance.SingleABDic;
            UnityEngine.Object bot = null, ghost = null, again = null;
            MultiABMgr botMgr = Load("prefab/bot.unity3d", null, (o, a) => bot = o);
            Assert.True(Engine.RunUntil(() => bot != null, 2));
            AssetBundle botAB = dic["prefab/bot.unity3d"], mat = dic["depends/mat.unity3d"];
            // 0.2 seconds after the asset arrives, its chapter bundle has been released.
            Engine.Run(0.2f);
            // Its bundle of the chapter is released (Unload(false)): the asset lives on, the dependency stays.
            Assert.False(dic.ContainsKey("prefab/bot.unity3d"));
            Assert.DoesNotContain(botAB, AssetBundle.GetAllLoadedAssetBundles());
            // Unity objects test false once destroyed. The asset is still alive.
            Assert.True(bot);
            Assert.Contains(mat, AssetBundle.GetAllLoadedAssetBundles());
            // The cached asset comes back at once.
            botMgr.LoadAsset("prefab/bot.unity3d", "Bot", null, (o, a) => again = o, true);
            Assert.Same(bot, again);

            // Counts loaded bundles named after the mat file. A second load of the dependency
            // would raise the count.
            Func<int> mats = () => AssetBundle.GetAllLoadedAssetBundles().Count(ab => ab.name == "mat.unity3d");
            int count = mats();
            MultiABMgr ghostMgr = Load("prefab/ghost.unity3d", null, (o, a) => ghost = o);
            Assert.True(Engine.RunUntil(() => ghost != null, 2));
            Assert.Equal("boo", ((TextAsset)ghost).text);
            Assert.Equal(count, mats());
            // Ghost shares the mat dependency. The same bundle is reused, not loaded again.
            Assert.Same(mat, dic["depends/mat.unity3d"]);

            // DisposeAll unloads with its assets.
            UnityEngine.Object matAsset = mat.LoadAsset("Mat");
            ghostMgr.DisposeAll();
            Assert.False(dic.ContainsKey("depends/mat.unity3d"));
            Assert.DoesNotContain(mat, AssetBundle.GetAllLoadedAssetBundles());
            // The asset taken from mat before disposal is destroyed along with its bundle.
            Assert.False(matAsset);
        }

        [Fact]
        public void AnUnloadedAssetLeavesTheCacheAndAMissingOneCallsBackEmpty()
        {
            TestGame.Boot();
            WriteBundles(Ghost);
            // Builds the loader straight on the bundle that the asynchronous file load returns.
            var loader = new AssetLoader(AssetBundle.LoadFromFileAsync(HUtils.DataPath + Ghost.Item1).assetBundle, Ghost.Item1);
            var got = new List<UnityEngine.Object>();
            loader.LoadAsset("Ghost", null, (o, a) => got.Add(o), true);
            Assert.True(Engine.RunUntil(() => got.Count == 1, 1));
            // The unload reports success for an asset the loader cached.
            Assert.True(loader.UnLoadAsset(got[0]));
            // Not from the cache: a cached asset comes back at once.
            loader.LoadAsset("Ghost", null, (o, a) => got.Add(o), true);
            // Nothing arrived synchronously, because the asset is no longer cached. The second
            // callback arrives only in a later frame.
            Assert.Single(got);
            Assert.True(Engine.RunUntil(() => got.Count == 2, 1));

            loader.LoadAsset("Nothing", null, (o, a) => got.Add(o), true);
            Assert.True(Engine.RunUntil(() => got.Count == 3, 1), "no answer for a missing asset");
            // A missing asset still gets its callback, with null, and the error log names it.
            Assert.Null(got[2]);
            Assert.Contains("Nothing", errors.ToString());
        }

        [Fact]
        public void TheBootLoadsTheDependencyBundlesAndABResManagerUnloadsACategory()
        {
            // Reset first, so the files below exist before the boot loads bundles.
            TestGame.Reset();
            foreach (string f in new[] { "AI/Shader", "AI/Model", "Weapon/Texture" })
                Write(HUtils.DataPath + f + HConstant.AB_FILE_EXT, "{\"assets\": {}}");
            // Bundles loaded before the boot are set aside, so only the boot's own count.
            AssetBundle[] before = AssetBundle.GetAllLoadedAssetBundles().ToArray();
            TestGame.Boot(false);
            ABResManager res = Singleton<ABResManager>.Instance;
            // Sorted by folder: nothing for scenes, the two AI files for bots, the Weapon file for
            // weapons.
            Assert.Equal(new[] { 0, 2, 1 }, new[] { res.sceneAbPoll.Count, res.botsAbPoll.Count, res.weaponsAbPoll.Count });
            List<AssetBundle> loaded = AssetBundle.GetAllLoadedAssetBundles().Except(before).ToList();
            Assert.Equal(new[] { "Model.unity3d", "Shader.unity3d", "Texture.unity3d" }, loaded.Select(ab => ab.name).OrderBy(n => n));

            res.UnloadBotsAssetBundle();
            Assert.Empty(res.botsAbPoll);
            // Intersecting with the boot's bundles keeps the check free of any other loaded
            // bundle.
            Assert.Equal(new[] { "Texture.unity3d" }, loaded.Intersect(AssetBundle.GetAllLoadedAssetBundles()).Select(ab => ab.name));
            res.UnloadWeaponsAssetBundle();
            Assert.Empty(loaded.Intersect(AssetBundle.GetAllLoadedAssetBundles()));
        }
    }
}
