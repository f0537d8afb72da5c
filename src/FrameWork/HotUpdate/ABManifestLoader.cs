/*
 * Loads the platform AssetBundle manifest once and answers dependency queries from it. GetInstance
 * lazily creates one shared instance, and its constructor builds the path from HUtils.DataPath
 * plus the platform name. LoadManifestFile must run as a coroutine and finish before
 * GetABManifestObj or RetrieveAllAssetName return anything; IsLoadFinish reports whether it has
 * finished. Dispose unloads the manifest bundle together with its loaded objects.
 */
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class ABManifestLoader : System.IDisposable
    {
        static ABManifestLoader _Instance;
        AssetBundleManifest _manifestObj = null;
        string _strManifestPath;
        AssetBundle _abReadManifest;
        bool _isLoadFinish = false;

        public bool IsLoadFinish { get { return _isLoadFinish; } }

        public ABManifestLoader()
        {
            _strManifestPath = HUtils.DataPath + HUtils.GetPlatform();
        }

        public static ABManifestLoader GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new ABManifestLoader();
            }
            return _Instance;
        }

        public System.Collections.IEnumerator LoadManifestFile()
        {
            using (WWW www = new WWW(_strManifestPath))
            {
                GameDebug.Log(_strManifestPath);
                yield return www;
                // The bundle is read only when progress has reached 1; otherwise IsLoadFinish
                // stays false and the manifest stays null.
                if (www.progress >= 1.0f)
                {
                    AssetBundle ab = www.assetBundle;
                    if (ab != null)
                    {
                        _abReadManifest = ab;
                        _manifestObj = _abReadManifest.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
                        _isLoadFinish = true;
                        // Unloading with false frees the bundle's data but keeps the manifest
                        // object already loaded from it, so _manifestObj stays usable afterwards.
                        _abReadManifest.Unload(false);
                    }
                    else
                    {
                        GameDebug.LogError("ERROR:");
                    }
                }
            }
        }

        public AssetBundleManifest GetABManifestObj()
        {
            if (_isLoadFinish)
            {
                if (_manifestObj != null)
                {
                    return _manifestObj;
                }
                else
                {
                    GameDebug.LogError("ERROR：null");
                }
            }
            return null;
        }

        public string[] RetrieveAllAssetName(string abName)
        {
            string[] strArr = null;
            // Returns null, not an empty array, when the manifest has not loaded yet or when the
            // name is null or empty.
            if (_manifestObj != null && !string.IsNullOrEmpty(abName))
            {
                strArr = _manifestObj.GetAllDependencies(abName);
            }
            return strArr;
        }

        public void Dispose()
        {
            if (_abReadManifest != null)
            {
                _abReadManifest.Unload(true);
            }
        }
    }
}
