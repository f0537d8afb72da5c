using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FrameWork
{
    public class SceneController : Singleton<SceneController>
    {
        private Dictionary<SceneName, GameScene> m_scenes = new Dictionary<SceneName, GameScene>();
        public GameScene CurrentScene { get; set; }

        public GameScene Get(SceneName name)
        {
            GameScene scene;
            if (!m_scenes.TryGetValue(name, out scene))
            {
                scene = new GameScene(name);
                m_scenes.Add(name, scene);
            }
            return scene;
        }
    }

    /// <summary>
    /// One scene. Load hands the args back once the scene is in; the current scene is only loaded
    /// again when reload is set.
    /// </summary>
    public class GameScene
    {
        private SceneName m_name;

        public GameScene(SceneName name)
        {
            m_name = name;
        }

        public void Load(Action<GameScene, object[]> onLoaded, bool reload, params object[] args)
        {
            bool loaded = SceneController.Instance.CurrentScene == this;
            SceneController.Instance.CurrentScene = this;
            if (loaded && !reload)
            {
                onLoaded(this, args);
                return;
            }
            SceneController.Instance.StartCoroutine(LoadScene(onLoaded, args));
        }

        private IEnumerator LoadScene(Action<GameScene, object[]> onLoaded, object[] args)
        {
            yield return SceneManager.LoadSceneAsync(m_name.ToString());
            // Scenes are empty here: make the objects each scene holds and the game finds by name.
            GameObject battle = new GameObject("BattleController");
            foreach (string child in new string[] { "Role", "AICreator", "EffectPool", "Props", "Animator" })
            {
                new GameObject(child).transform.SetParent(battle.transform, false);
            }
            onLoaded(this, args);
        }

        public void UnLoad()
        {
            SceneController.Instance.CurrentScene = null;
            SceneManager.UnloadSceneAsync(m_name.ToString());
        }
    }
}
