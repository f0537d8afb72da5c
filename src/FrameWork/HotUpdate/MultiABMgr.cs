/*
 * Loads an asset bundle after its dependencies, one SingleABLoader per bundle path, then loads the
 * requested asset from it. LoadAssetBundle and LoadReference recurse into each other and record
 * every bundle's dependencies and referrers in dicABRelation. Every loader reports back through
 * LoadABComplete. When the top-level bundle reports, the instance raises onAllABLoadComplete and
 * loads the asset that ResMgr lists for that path. Dispose can be called repeatedly. DisposeAll
 * nulls both dictionaries, so any later load call throws on the null dictionary.
 */
using FrameWork.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FrameWork.HotUpdate
{

    public class MultiABMgr
    {


        private SingleABLoader singleABLoader;
        private Dictionary<string, SingleABLoader> dicSingleABLoaderCache;

        private string currentABPath;
        private Dictionary<string, ABRelation> dicABRelation;
        private Action<string> onAllABLoadComplete;
        private Action<UnityEngine.Object, object[]> onAssetLoadComplete;
        private string currentFolderName;
        private bool cache;
        private object[] args;

        public MultiABMgr(string folderName, string abPath, Action<string> onAllABLoadComplete, object[] args, Action<UnityEngine.Object, object[]> onAssetLoadComplete, bool cache)
        {
            this.currentFolderName = folderName;
            this.currentABPath = abPath;
            this.dicABRelation = new Dictionary<string, ABRelation>();
            this.dicSingleABLoaderCache = new Dictionary<string, SingleABLoader>();
            this.onAllABLoadComplete = onAllABLoadComplete;
            this.onAssetLoadComplete = onAssetLoadComplete;
            this.cache = cache;
            this.args = args;
        }

        /// <summary>
        /// This callback is shared by every loader, dependencies included. Only the top-level path
        /// passes the check, and it reports last because its dependencies are loaded first.
        /// </summary>
        private void LoadABComplete(string abName)
        {
            if (abName.Equals(currentABPath))
            {
                if (onAllABLoadComplete != null)
                {
                    onAllABLoadComplete(abName);
                }
                ResourceData resourceData = Singleton<ResMgr>.Instance.GetAssetInfoByAssetPath(abName);
                if (resourceData != null)
                {
                    // Uses the args, callback and cache flag given to the constructor.
                    LoadAsset(resourceData.abPath, resourceData.assetName, args, onAssetLoadComplete, cache);
                }
                else
                {
                    GameDebug.LogError("data is null!!!");
                }
            }
        }
        /// <summary>
        /// Waits until the end of the frame before asking ResMgr to release the bundle. It only
        /// runs if started as a coroutine.
        /// </summary>
        IEnumerator DisposeData(ResourceData data)
        {
            yield return new WaitForEndOfFrame();
            Singleton<ResMgr>.Instance.Dispose(data.chapter, data.abName);
        }
        /**
        * 按照顺序先加载依赖 再加载自己
        **/
        public IEnumerator LoadAssetBundle(string abPath)
        {
            // The relation may already exist because LoadReference creates it before recursing
            // here.
            if (!dicABRelation.ContainsKey(abPath))
            {
                ABRelation abrelation = new ABRelation(abPath);
                dicABRelation.Add(abPath, abrelation);
            }

            ABRelation tempRelation = dicABRelation[abPath];
            string[] dependence = ABManifestLoader.GetInstance().RetrieveAllAssetName(abPath);
            foreach (string temppath in dependence)
            {
                tempRelation.AddDependence(temppath);
                // A bundle that is already in dicABRelation is not loaded again here, which also
                // stops cycles. Example: A depends on B and C, and B depends on C. C is loaded
                // while B loads, so A's later visit to C only adds A as a referrer.
                yield return LoadReference(temppath, abPath);
            }

            // A cached loader re-runs its load. That load finds the bundle in ResMgr and reports
            // completion again.
            if (dicSingleABLoaderCache.ContainsKey(abPath))
            {
                yield return dicSingleABLoaderCache[abPath].loadAssetBundle();
            }
            else
            {
                // This field only keeps the most recently created loader. The dictionary holds all
                // of them.
                singleABLoader = new SingleABLoader(abPath, LoadABComplete);
                dicSingleABLoaderCache.Add(abPath, singleABLoader);
                yield return singleABLoader.loadAssetBundle();
            }
        }
        public IEnumerator LoadReference(string abName, string refAbName)
        {
            if (dicABRelation.ContainsKey(abName))
            {
                dicABRelation[abName].AddReference(refAbName);
            }
            else
            {
                ABRelation abRelation = new ABRelation(abName);
                abRelation.AddReference(refAbName);
                dicABRelation.Add(abName, abRelation);
                yield return LoadAssetBundle(abName);
            }
        }
        public void LoadAsset(string abPath, string assetName, object[] args, Action<UnityEngine.Object, object[]> callBack, bool isCache)
        {
            // Needs a loader created by LoadAssetBundle for exactly this path. Otherwise it only
            // logs an error.
            if (dicSingleABLoaderCache.ContainsKey(abPath))
            {
                dicSingleABLoaderCache[abPath].LoadAsset(assetName, args, callBack, isCache);
            }
            else
            {
                GameDebug.LogError("no this abName:");
            }
        }

        /// <summary>
        /// 释放当前加载的ab包
        /// </summary>
        public void Dispose()
        {
            // Copies the values to a list before iterating. Both dictionaries stay intact, so the
            // same bundles can still be used afterwards.
            List<SingleABLoader> singleABList = dicSingleABLoaderCache.Values.ToList();
            for (int i = 0; i < singleABList.Count; i++)
            {
                singleABList[i].Dispose();
            }
        }

        /// <summary>
        /// 释放所有ab包
        /// </summary>
        public void DisposeAll()
        {
            // After a first DisposeAll the dictionary is null, so calling it again does nothing.
            if (dicSingleABLoaderCache == null)
                return;

            try
            {
                List<SingleABLoader> singleABList = dicSingleABLoaderCache.Values.ToList();

                for (int i = 0; i < singleABList.Count; i++)
                {
                    singleABList[i].DisposeAll();
                }
            }
            catch (Exception e)
            {
                GameDebug.LogError("释放资源异常：" + e.Message);
            }
            finally
            {
                // Runs even if a loader throws, so the state is always cleared.
                dicSingleABLoaderCache.Clear();
                dicSingleABLoaderCache = null;
                dicABRelation.Clear();
                dicABRelation = null;
                this.currentABPath = null;
                this.currentFolderName = null;
                this.onAllABLoadComplete = null;
            }
        }
    }
}
