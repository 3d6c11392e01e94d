// Part of the stand-in for the Unity engine: scene loading (scenes themselves are not here: the host builds them).
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        internal long createdFrame;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName, createdFrame = Engine.frameCount };
            Engine.asyncLoads.Add(op);
            return op;
        }
    }
}
