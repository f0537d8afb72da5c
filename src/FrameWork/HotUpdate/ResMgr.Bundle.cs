using System.Collections.Generic;
using System.IO;
using FrameWork.HotUpdate;
using LitJson;
using UnityEngine;

namespace FrameWork
{
    public partial class ResMgr
    {
        /// <summary>
        /// The bundles loaded so far, by their path under the data path.
        /// </summary>
        public Dictionary<string, AssetBundle> SingleABDic = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Cached assets stay referenced here after their bundle is released.
        /// </summary>
        private Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        /// <summary>
        /// The asset list that comes with the bundles (ResourceData.json in the data path), read afresh so a new download counts.
        /// </summary>
        private List<ResourceData> ResourceList
        {
            get
            {
                string path = HUtils.DataPath + "ResourceData.json";
                return File.Exists(path) ? JsonMapper.ToObject<List<ResourceData>>(File.ReadAllText(path)) : new List<ResourceData>();
            }
        }

        public void AddAsset(string assetName, Object asset)
        {
            m_assets[assetName] = asset;
        }

        public ResourceData GetAssetInfoByAssetName(string assetName)
        {
            return ResourceList.Find(data => data.assetName == assetName);
        }

        public ResourceData GetAssetInfoByAssetPath(string abPath)
        {
            return ResourceList.Find(data => data.abPath == abPath);
        }

        /// <summary>
        /// Releases the chapter's bundle abName once its asset is taken: Unload(false) keeps the loaded assets.
        /// </summary>
        public void Dispose(int chapter, string abName)
        {
            foreach (ResourceData data in ResourceList.FindAll(data => data.chapter == chapter && data.abName == abName))
            {
                AssetBundle ab;
                if (SingleABDic.TryGetValue(data.abPath, out ab))
                {
                    ab.Unload(false);
                    SingleABDic.Remove(data.abPath);
                }
            }
        }
    }
}
