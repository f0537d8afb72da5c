/*
 * Loads the dependency bundles for one asset category at a time and keeps the resulting loaders in
 * per-category lists, so they can be unloaded later. LoadAssetBundleDepends counts which bundle
 * files named after AssetBundleDepends values exist in the category folder. It then starts an
 * async load for each and returns a process that OnLoadedAssetbundleAsync completes once all
 * callbacks have arrived. The counters, curPath and asyncLoad are shared fields, so only one
 * category load may be in flight at a time. Each Unload method releases its list and then clears
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace FrameWork.HotUpdate
{
    public class ABResManager : Singleton<ABResManager>
    {
        public List<AssetBundleLoader> botsAbPoll = new List<AssetBundleLoader>();
        public Dictionary<string, GameObject> botsGoPoll = new Dictionary<string, GameObject>();

        public List<AssetBundleLoader> weaponsAbPoll = new List<AssetBundleLoader>();
        public Dictionary<string, GameObject> weaponsGoPoll = new Dictionary<string, GameObject>();

        public List<AssetBundleLoader> sceneAbPoll = new List<AssetBundleLoader>();
        public List<AssetBundle> scenePoll = new List<AssetBundle>();

        public List<AssetBundle> prefabABCacheList = new List<AssetBundle>();

        /// <summary>
        /// Counts the callbacks received so far for the current load; it is compared with
        /// dependsCount and reset to 0 when the load completes.
        /// </summary>
        private int asyncLoadSuccessCount = 0;
        private int dependsCount = 0;
        private AsyncLoadProcess asyncLoad;
        private AssetBundlePath curPath;
        public List<AssetBundleLoader> assetBundleCacheList;
        /// <summary>
        /// For example, if the Weapon folder holds two of the enum's bundle files, dependsCount
        /// becomes 2 and two loaders start; the second callback then completes the returned
        /// process.
        /// </summary>
        public AsyncLoadProcess LoadAssetBundleDepends(AssetBundlePath abp)
        {
            curPath = abp;
            asyncLoad = new AsyncLoadProcess();
            var path = HUtils.DataPath + abp.ToString() + "/";

            for (int i = 0; i < System.Enum.GetNames(typeof(AssetBundleDepends)).Length; i++)
            {
                var assetName = ((AssetBundleDepends)i).ToString() + HConstant.AB_FILE_EXT;
                if (File.Exists(path + assetName))
                {
                    // Every file is counted before any load starts, so an early callback cannot
                    // see a partial total and complete the process too soon.
                    dependsCount += 1;
                }
            }

            if (System.Enum.GetNames(typeof(AssetBundleDepends)).Length > 0 && dependsCount > 0)
            {
                for (int i = 0; i < System.Enum.GetNames(typeof(AssetBundleDepends)).Length; i++)
                {
                    var assetName = ((AssetBundleDepends)i).ToString() + HConstant.AB_FILE_EXT;
                    var filePath = path + assetName;

                    if (File.Exists(filePath))
                    {
                        AssetBundleLoader loader = new AssetBundleLoader();
                        loader.LoadAssetAsync(filePath, OnLoadedAssetbundleAsync);
                    }
                }
            }
            else
            {
                // With nothing to load, no callback will ever arrive, so the process is completed
                // at once to keep the caller from waiting on it.
                asyncLoad.SetComplete();
            }

            return asyncLoad;
        }

        void OnLoadedAssetbundleAsync(AssetBundleLoader bundle)
        {
            asyncLoadSuccessCount += 1;

            if (assetBundleCacheList == null)
                assetBundleCacheList = new List<AssetBundleLoader>();

            assetBundleCacheList.Add(bundle);

            // curPath decides which category list receives the loader; a loader for any other path
            // only lands in assetBundleCacheList.
            switch (curPath)
            {
                case AssetBundlePath.Scenes:
                    this.sceneAbPoll.Add(bundle);
                    break;
                case AssetBundlePath.AI:
                    this.botsAbPoll.Add(bundle);
                    break;
                case AssetBundlePath.Weapon:
                    this.weaponsAbPoll.Add(bundle);
                    break;
            }

            if (asyncLoadSuccessCount >= dependsCount)
            {
                // Resetting the shared counters and process lets the next LoadAssetBundleDepends
                // call start from zero.
                asyncLoad.SetComplete();
                asyncLoadSuccessCount = 0;
                dependsCount = 0;
                asyncLoad = null;
            }
        }

        #region 资源卸载（Dispose）
        public void UnloadBotsAssetBundle()
        {
            if (botsAbPoll != null && botsAbPoll.Count != 0)
            {
                for (int i = 0; i < botsAbPoll.Count; i++)
                {
                    botsAbPoll[i].Dispose();
                }

                botsAbPoll.Clear();
                GameDebug.Log("卸载怪物依赖项成功...");
            }
        }

        public void UnloadWeaponsAssetBundle()
        {
            if (weaponsAbPoll != null && weaponsAbPoll.Count != 0)
            {
                for (int i = 0; i < weaponsAbPoll.Count; i++)
                {
                    weaponsAbPoll[i].Dispose();
                }

                weaponsAbPoll.Clear();
                GameDebug.Log("卸载武器依赖项成功...");
            }
        }

        public void UnloadPrefabAssetBundle()
        {
            if (prefabABCacheList != null && prefabABCacheList.Count != 0)
            {
                for (int i = 0; i < prefabABCacheList.Count; i++)
                {
                    // These are raw AssetBundles, unloaded with false so that objects already
                    // taken from them survive.
                    prefabABCacheList[i].Unload(false);
                }

                prefabABCacheList.Clear();
                GameDebug.Log("卸载预加载的预制体Bundle成功...");
            }
        }

        public void UnloadScenesDependsAssetBundle()
        {
            if (sceneAbPoll != null && sceneAbPoll.Count != 0)
            {
                for (int i = 0; i < sceneAbPoll.Count; i++)
                {
                    sceneAbPoll[i].Dispose();
                }

                sceneAbPoll.Clear();
                GameDebug.Log("卸载场景依赖项成功...");
            }
        }

        public void UnloadScenesAssetBundle()
        {
            if (scenePoll != null && scenePoll.Count != 0)
            {
                for (int i = 0; i < scenePoll.Count; i++)
                {
                    // Unloading with false keeps any scene objects already loaded from these
                    // bundles alive.
                    scenePoll[i].Unload(false);
                }

                scenePoll.Clear();
                GameDebug.Log("卸载场景AB成功...");
            }
        }

        /// <summary>
        /// Run after the Unload methods, this lets assets that nothing references any more be
        /// reclaimed, then forces a managed garbage collection.
        /// </summary>
        public void Dealloc()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        #endregion
    }
}
