/*
 * Wraps a single AssetBundle loaded asynchronously on coroutines hosted by GamePlay.Instance. It
 * hands itself to the callback so the caller can Dispose it later. One overload loads from a file
 * path; the other reads the file into memory through LocalFileMgr and also loads the bundle's
 * first asset.
 */
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class AssetBundleLoader
    {
        AssetBundle assetBundle;

        public void LoadAssetAsync(string path, System.Action<AssetBundleLoader> callBack)
        {
            GamePlay.Instance.StartCoroutine(LoadAssetEnum(path, callBack));
        }

        IEnumerator LoadAssetEnum(string path, System.Action<AssetBundleLoader> callBack)
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
            yield return request;
            this.assetBundle = request.assetBundle;
            callBack(this);
        }

        // load 单个资源
        public void LoadAssetAsync(string path, System.Action<UnityEngine.Object, AssetBundleLoader> callBack)
        {
            GamePlay.Instance.StartCoroutine(LoadAssetEnum(path, callBack));
        }

        IEnumerator LoadAssetEnum(string path, System.Action<UnityEngine.Object, AssetBundleLoader> callBack)
        {
            var request = AssetBundle.LoadFromMemoryAsync(FrameWork.Data.LocalFileMgr.GetBuffer(path));

            yield return request;

            this.assetBundle = request.assetBundle;

            // Only the first name from GetAllAssetNames is loaded, so this path suits bundles that
            // hold a single asset.
            var assetName = assetBundle.GetAllAssetNames()[0];

            var assetRequest = assetBundle.LoadAssetAsync(assetName);
            yield return assetRequest;

            callBack(assetRequest.asset, this);
        }

        public void Dispose()
        {
            if (this.assetBundle != null)
            {
                // Unload(false) keeps objects already loaded from the bundle alive, and nulling
                // the field makes repeated Dispose calls do nothing.
                this.assetBundle.Unload(false);
                this.assetBundle = null;
            }
        }
    }
}
