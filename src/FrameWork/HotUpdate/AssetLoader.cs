/*
 * Loads named assets from one already opened AssetBundle and caches them by name. LoadAsset
 * answers at once from the Hashtable on a hit. On a miss it starts a coroutine on
 * GamePlay.Instance that loads the asset, optionally caches it here and in ResMgr, and calls back.
 * One frame later that coroutine asks ResMgr to dispose the bundle entry for the asset. Dispose
 * and DisposeAll unload the bundle, without or with its loaded objects, and drop its name from
 * ResMgr.SingleABDic.
 */
using UnityEngine;
using System.Collections;

namespace FrameWork.HotUpdate
{
    public class AssetLoader : System.IDisposable
    {
        AssetBundle _currentAssetBundle;
        Hashtable _ht;
        private string _abName;

        /// <summary>
        /// A null bundle only logs an error and leaves _ht null, so any later LoadAsset call on
        /// this instance would throw.
        /// </summary>
        public AssetLoader(AssetBundle ab, string abName)
        {
            if (ab != null)
            {
                this._currentAssetBundle = ab;
                _ht = new Hashtable();
                this._abName = abName;
            }
            else
            {
                GameDebug.LogError("Error：");
            }
        }

        public void LoadAsset(string assetName, object[] args, System.Action<Object, object[]> callBack, bool isCache)
        {
            LoadResource(assetName, args, callBack, isCache);
        }

        void LoadResource(string assetName, object[] args, System.Action<Object, object[]> callBack, bool isCache)
        {
            // A cache hit calls back synchronously inside this call, while a miss calls back on a
            // later frame, so callers must not rely on either timing.
            if (_ht.Contains(assetName))
            {
                if (callBack != null)
                {
                    callBack(_ht[assetName] as Object, args);
                }
                return;
            }
            GamePlay.Instance.StartCoroutine(LoadAssetAsync(assetName, args, callBack, isCache));
        }

        IEnumerator LoadAssetAsync(string assetName, object[] args, System.Action<Object, object[]> callBack, bool isCache)
        {
            var abRequest = _currentAssetBundle.LoadAssetAsync(assetName);
            yield return abRequest;

            if (abRequest.isDone)
            {
                if (abRequest.asset != null)
                {
                    // Only assets with isCache set are stored in _ht and registered with ResMgr;
                    // the others go to the callback and are not kept.
                    if (isCache)
                    {
                        _ht.Add(assetName, abRequest.asset);
                        Singleton<ResMgr>.Instance.AddAsset(assetName, abRequest.asset);
                    }

                    if (callBack != null)
                    {
                        callBack(abRequest.asset, args);
                    }
                    GamePlay.Instance.StartCoroutine(Dis(assetName));
                }
                else
                {
                    GameDebug.LogError("Error::" + assetName);
                    // When the asset is missing, the callback still fires with null so the caller
                    // is not left waiting.
                    if (callBack != null)
                    {
                        callBack(null, args);
                    }
                }
            }
            else
            {
                GameDebug.LogError("Error::");
            }
        }

        /// <summary>
        /// The null yield defers the lookup by one frame, and ResMgr is queried with the same name
        /// that was passed to LoadAsset.
        /// </summary>
        IEnumerator Dis(string assetName)
        {
            yield return null;

            var info = Singleton<ResMgr>.Instance.GetAssetInfoByAssetName(assetName);
            Singleton<ResMgr>.Instance.Dispose(info.chapter, info.abName);
        }

        public bool UnLoadAsset(Object asset)
        {
            if (asset != null)
            {
                Resources.UnloadAsset(asset);

                // The cache entry is looked up by the object's own name, so it is removed only if
                // that name equals the name it was loaded under.
                if (_ht.Contains(asset.name))
                {
                    _ht.Remove(asset.name);
                }
                return true;
            }
            else
            {
                GameDebug.LogError("ERROR:");
                return false;
            }
        }

        public string[] RetrieveAllAssetName()
        {
            return _currentAssetBundle.GetAllAssetNames();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void DisposeAll()
        {
            if (_currentAssetBundle != null)
            {
                GameDebug.Log(_currentAssetBundle.name + "  Unload true!!!");
                // Unload(true) also destroys every object loaded from this bundle, including those
                // held in _ht and those handed to callers.
                _currentAssetBundle.Unload(true);

                if (Singleton<ResMgr>.Instance.SingleABDic.ContainsKey(_abName))
                {
                    Singleton<ResMgr>.Instance.SingleABDic.Remove(_abName);
                }
            }
            else
            {
                GameDebug.Log(_abName + "_currentAssetBundle has be destroy");
            }
        }

        public void Dispose()
        {
            if (_currentAssetBundle != null)
            {
                // Unload(false) frees the bundle but leaves objects already loaded from it alive.
                _currentAssetBundle.Unload(false);

                if (Singleton<ResMgr>.Instance.SingleABDic.ContainsKey(_abName))
                {
                    Singleton<ResMgr>.Instance.SingleABDic.Remove(_abName);
                }
            }
            else
            {
                GameDebug.Log(_abName + "_currentAssetBundle has be destroy");
            }
        }
    }
}
