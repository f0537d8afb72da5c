/*
 * Loads the dependency bundles for the Scenes, AI and Weapon categories in that order on a
 * GamePlay.Instance coroutine, and returns a process that completes after the last one. Each step
 * yields on the previous process, which keeps ABResManager's shared counters from being used by
 * two categories at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FrameWork.HotUpdate
{
    public class GameAssetBundleLoader : Singleton<GameAssetBundleLoader>
    {
        public AsyncLoadProcess StartLoadABDepends()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();

            GamePlay.Instance.StartCoroutine(Start(process));
            return process;
        }

        IEnumerator Start(AsyncLoadProcess process)
        {
            yield return Singleton<ABResManager>.Instance.LoadAssetBundleDepends(AssetBundlePath.Scenes);
            GameDebug.Log("场景依赖项加载完毕...");
            yield return Singleton<ABResManager>.Instance.LoadAssetBundleDepends(AssetBundlePath.AI);
            GameDebug.Log("NPC依赖项加载完毕...");
            yield return Singleton<ABResManager>.Instance.LoadAssetBundleDepends(AssetBundlePath.Weapon);
            GameDebug.Log("武器依赖项加载完毕...");
            process.SetComplete();
        }
    }
}
