using System;
using System.Collections;
using FrameWork.Battle;
using FrameWork.Data;
using FrameWork.HotUpdate;
using FrameWork.UI;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// The start. Runs the boot steps one after another,
    /// then opens the menu level. Raises OnGameUpdate every frame and hosts Singleton coroutines.
    /// </summary>
    public class GamePlay : MonoSingleton<GamePlay>
    {
        public event Action OnGameUpdate;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            StartCoroutine(Boot());
        }

        IEnumerator Boot()
        {
            yield return Load("DataMgr", DataMgr.Instance.Init);
            yield return Load("LanguageController", LanguageController.Instance.Init);
            yield return Load("GameAssetBundleLoader", process => GameAssetBundleLoader.Instance.StartLoadABDepends());
            yield return Load("UIController", UIController.Instance.Init);
            yield return Load("CultivateSystem", CultivateSystem.Instance.Init);
            yield return Load("BattleController", BattleController.Instance.Init);
            yield return Load("AnalyticsManager", AnalyticsManager.Instance.Init);
            GameDebug.Log("启动完成,进入主界面...");
            BattleController.Instance.StartMain();
        }

        IEnumerator Load(string name, Func<AsyncLoadProcess, AsyncLoadProcess> init)
        {
            GameDebug.Log(name + " 初始化...");
            yield return init(new AsyncLoadProcess());
            GameDebug.Log(name + " 加载完毕");
        }

        void Update()
        {
            OnGameUpdate?.Invoke();
        }
    }
}
