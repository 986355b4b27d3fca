/*
 * Stores itself and its PoolPrefab in the static instance on Awake, surviving scene loads.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

    public static PoolManager instance;
    public PoolPrefab poolPrefab;

	void Awake ()
    {
        instance = this;
        poolPrefab = GetComponent<PoolPrefab>();
        DontDestroyOnLoad(gameObject);
    }
}
