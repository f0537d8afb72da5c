using System;
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class SingleABLoader : IDisposable
    {

        private AssetLoader _assetLoader;
        private string _abName;
        private string _abDownloadPath;
        private Action<string> onAssetBundleDownloadComplete;
        public SingleABLoader(string abName, Action<string> onDownloadComplete)
        {
            this._abName = abName;
            onAssetBundleDownloadComplete = onDownloadComplete;
            this._abDownloadPath = HUtils.DataPath + abName;
        }
        /**
         *1 加载前先判断ab包是否已在ResMgr中加载 不存在的情况下才加载
         *2 在释放资源时不会把存储在ResMgr已加载的ab中这些缓存给删除
         **/
        public IEnumerator loadAssetBundle()
        {
            // Cache hit: no file is read.
            if (Singleton<ResMgr>.Instance.SingleABDic.ContainsKey(_abName))
            {
                AssetBundle ab = Singleton<ResMgr>.Instance.SingleABDic[_abName];
                if (ab != null)
                {
                    _assetLoader = new AssetLoader(ab, _abName);
                    if (onAssetBundleDownloadComplete != null)
                    {
                        onAssetBundleDownloadComplete(_abName);
                    }
                }
                else
                {
                    // A null entry in the dictionary means no AssetLoader is made and the callback
                    // never fires, so the owner's completion step never runs.
                    GameDebug.LogError("ERROR:" + _abDownloadPath);
                }
                yield return null;
            }
            else
            {
                // The using block disposes the WWW once the bundle has been taken from it.
                using (WWW www = new WWW(_abDownloadPath))
                {
                    yield return www;
                    // If loading stops short of full progress, nothing is logged and no callback
                    // fires.
                    if (www.progress >= 1)
                    {
                        AssetBundle ab = www.assetBundle;
                        if (ab != null)
                        {
                            _assetLoader = new AssetLoader(ab, _abName);
                            if (onAssetBundleDownloadComplete != null)
                            {
                                // The callback runs before the bundle is stored. If it throws, the
                                // coroutine ends and the bundle is not added.
                                onAssetBundleDownloadComplete(_abName);
                            }
                            // Storing the bundle lets later loaders with this name take the cache
                            // branch above.
                            Singleton<ResMgr>.Instance.SingleABDic.Add(_abName, ab);
                        }
                        else
                        {
                            GameDebug.LogError("ERROR:" + _abDownloadPath);
                        }
                    }

                }

            }
        }

        /// <summary>
        /// 加载物体
        /// </summary>
        /// <param name="assetName"></param>
        public void LoadAsset(string assetName, object[] args, Action<UnityEngine.Object, object[]> callBack, bool isCache)
        {
            if (_assetLoader != null)
                _assetLoader.LoadAsset(assetName, args, callBack, isCache);
        }
        /// <summary>
        /// 卸载物体
        /// </summary>
        /// <param name="asset"></param>
        public void UnLoadAsset(UnityEngine.Object asset)
        {
            if (_assetLoader != null)
                _assetLoader.UnLoadAsset(asset);
        }

        /// <summary>
        /// Keeps _assetLoader, so the loader can still be used after this call.
        /// </summary>
        public void Dispose()
        {
            if (_assetLoader != null)
            {
                _assetLoader.Dispose();
            }
        }

        public void DisposeAll()
        {
            if (_assetLoader != null)
            {
                // Clearing the reference makes all later forwarding calls do nothing until
                // loadAssetBundle runs again.
                _assetLoader.DisposeAll();
                _assetLoader = null;
            }
        }
        public string[] RetrieveAllAssetName()
        {
            // Returns null until a bundle has been loaded.
            if (_assetLoader != null)
            {
                return _assetLoader.RetrieveAllAssetName();
            }
            else
                return null;
        }
    }

}
