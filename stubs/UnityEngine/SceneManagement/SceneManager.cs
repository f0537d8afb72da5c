// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine, not available here): scenes are empty; a load on the next frame destroys the scene objects not marked DontDestroyOnLoad
using System.Collections;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.StartCoroutine(new MonoBehaviour(), Load(op));
            return op;
        }

        static IEnumerator Load(AsyncOperation op)
        {
            yield return null;
            Engine.UnloadScene();
            op.isDone = true;
        }

        // Every load replaces the scenes loaded before, so the named scene is the last loaded one,
        // which Unity does not unload (it returns null).
        public static AsyncOperation UnloadSceneAsync(string sceneName) => null;
    }
}
