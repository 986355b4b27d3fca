using System.Collections;
using UnityEngine;

/// <summary>
/// The game clock: raises "GameTimer" with 1 (seconds passed) once per second of game time.
/// It survives scene loads.
/// </summary>
public class GameTimer : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Restarts the clock; a running one is stopped first so ticks never double.
    /// </summary>
    public void StartGameTimer()
    {
        StopAllCoroutines();
        StartCoroutine(Tick());
    }

    private IEnumerator Tick()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            EventDispatcher.Instance.InvokeTrigger("GameTimer", 1);
        }
    }
}
