// Stand-in for the Unity engine: scenes by build index; a load replaces every root object not kept by DontDestroyOnLoad.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>A scene by build index.</summary>
    public struct Scene
    {
        public Scene(int buildIndex) { this.buildIndex = buildIndex; }

        public int buildIndex { get; }
    }

    /// <summary>Loads scenes at the end of the frame and tells sceneLoaded subscribers, who build the scene's objects.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene(-1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.QueueSceneLoad(sceneBuildIndex, op);
            return op;
        }

        /// <summary>Called by the engine after the old scene's objects are gone.</summary>
        internal static void Activate(int index, AsyncOperation op)
        {
            active = new Scene(index);
            op.Complete();
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try
                {
                    h(active, LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
