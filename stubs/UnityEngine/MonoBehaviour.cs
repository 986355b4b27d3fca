// Stand-in for the Unity engine: MonoBehaviour, the base of game scripts, with coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of game scripts. The engine calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || !Engine.InScene(go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
