/*
 * Specializes the pool to Transforms. It spawns effects and UI items from fixed Resources folders
 * and can return them to the pool after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolPrefab : GameObjectPool<Transform>
{
    void Start()
    {

    }

    public Transform DoSpawnEffect(string spawnName,Transform mParent,Vector3 pos,float mAutoDestroyTime = 0)
    {
        return DoSpawn<Transform>(spawnName, mParent,"Prefab/Game/Effect/", pos, mAutoDestroyTime);
    }

    public T DoSpawnItem<T>(string spawnName,Transform mParent,Vector3 pos,float mAutoDestroyTime = 0)
    {
        return DoSpawn<T>(spawnName, mParent, "Prefab/Game/UI/Item/",pos, mAutoDestroyTime);
    }

    private T DoSpawn<T> (string spawnName,Transform mParent,string path, Vector3 pos,float mAutoDestroyTime = 0)
    {
        Transform tran = Spwan(spawnName,mParent, pos, Quaternion.identity, path);
        // A delay of zero keeps the object until DoDeSpawn is called; any other value despawns it
        // after that many seconds.
        if (mAutoDestroyTime != 0)
        {
            StartCoroutine(YieldDestory(tran, mAutoDestroyTime));
        }
        return tran.GetComponent<T>();
    }

    IEnumerator YieldDestory(Transform mObj, float mTime)
    {
        yield return new WaitForSeconds(mTime);
        DoDeSpawn(mObj);
    }

    /// <summary>
    /// 回收至内存池
    /// </summary>
    /// <param name="trans"></param>
    public void DoDeSpawn(Transform trans)
    {
        // Returns the object by deactivating it rather than moving it away.
        Despwan(trans, true);
    }
}
