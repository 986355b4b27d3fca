/*
 * Caches instances of prefabs loaded from Resources, keyed by object name. Spwan loads a prefab
 * once from path plus name, reuses an idle instance from dicPool or instantiates one, records it
 * in dicOpen and places it under the given parent. Despwan moves an instance from dicOpen back to
 * dicPool and parks it under the pool root, either deactivated or moved high above the scene;
 * addDisPool and AddDisPools fill dicPool the same way. Lookups use the object's name, so
 * instances are renamed to their prefab name and must keep it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameObjectPool<T> : MonoBehaviour where T : UnityEngine.Object
{
	/// <summary>
	/// 内存池的父节点
	/// </summary>
	[HideInInspector]
	public Transform root;

	/// <summary>
	/// 是否生成后，不自动销毁 在需要预加载情况下，可设置
	/// </summary>
	public bool dontDestroyOnLoad = false;

	public GameObjectPool()
	{
	}

	/// <summary>
	/// 预置件列表
	/// </summary>
	private List<T> listPrefab = new List<T>();

	/// <summary>
	/// 由命名索引的预制件
	/// </summary>
	protected Dictionary<string, T> listPrefabName = new Dictionary<string, T>();

	/// <summary>
	/// 实例化的预制件 真实使用的
	/// </summary>
	public Dictionary<String, List<T>> dicOpen = new Dictionary<string, List<T>>();

	/// <summary>
	/// 消费的预制件，池中未使用的
	/// </summary>
	public Dictionary<string, List<T>> dicPool = new Dictionary<string, List<T>>();

	protected virtual void initInfo()
	{

	}

	protected virtual void Awake()
	{
		// Subclasses that override Awake must call this one, since root is created and initInfo
		// runs here.
		GameObject go = AddChildNew(this.transform);
		go.name = string.Format("PoolRoot({0})", this.GetType().Name);
		root = go.transform;
		initInfo();
	}

	private GameObject AddChildNew(Transform parent)
	{
		GameObject go = new GameObject();
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// 生成预置件
	/// </summary>
	public T Spwan(string mName, Transform mParent, Vector3 mPosition, Quaternion mRotation, string mPath)
	{

		if (!listPrefabName.ContainsKey(mName))
		{
			// The resource path is mPath followed directly by mName, so mPath needs its own
			// trailing separator. Example: "Prefab/Game/Effect/" and "Spark" load
			// "Prefab/Game/Effect/Spark".
			T preObj = Resources.Load<T>(string.Format("{0}{1}", mPath, mName));
			// A name that loads nothing is not cached, so the error below reports it.
			if (preObj != null)
			{
				listPrefab.Add(preObj);
				listPrefabName.Add(mName, preObj);
			}
		}
		T obj = null;
		if (listPrefabName.ContainsKey(mName))
		{
			if (dicPool.ContainsKey(mName) && dicPool[mName].Count > 0)
			{
				// Idle instances are reused before any new copy is made, taking the oldest added
				// first.
				obj = dicPool[mName][0];
				dicPool[mName].RemoveAt(0);
			}
			else
			{
				obj = UnityEngine.GameObject.Instantiate(listPrefabName[mName]);
				// Renaming to mName removes Unity's "(Clone)" suffix, so Despwan can find the
				// instance's list by name.
				obj.name = mName;
				if (dontDestroyOnLoad)
				{
					DontDestroyOnLoad(obj);
				}
			}
			if (!dicOpen.ContainsKey(mName))
			{
				dicOpen[mName] = new List<T>();
			}
			dicOpen[mName].Add(obj);
			// Only GameObjects and Components are placed. Position and rotation are local to
			// mParent, and scale is reset to one.
			if (obj is GameObject || obj is UnityEngine.Component)
			{

				GameObject g = null;
				if (obj is GameObject) g = obj as GameObject;
				else if (obj is UnityEngine.Component) g = (obj as UnityEngine.Component).gameObject;
				g.transform.parent = mParent;
				g.transform.localPosition = mPosition;
				g.transform.localRotation = mRotation;
				g.transform.localScale = UnityEngine.Vector3.one;
				g.SetActive(true);
			}
		}
		else
		{
			UnityEngine.Debug.LogError(string.Format("内存池中不存在名称为：{0}的预制体，请先添加后再获取。", mName));
		}
		return obj;
	}


	/// <summary>
	/// 往池中增加缓存的对象
	/// </summary>
	/// <param name="mName">预制件名字</param>
	/// <param name="mPath">预制件路径</param>
	/// <param name="num">数量</param>
	public void AddDisPools(string mName, string mPath, int num)
	{
		for (int i = 0; i < num; i++)
		{
			this.addDisPool(mName, mPath, true);
		}
	}

	/// <summary>
	/// 往池中增加缓存的对象
	/// </summary>
	/// <param name="mName">预制件名字</param>
	/// <param name="mPath">预制件路径</param>
	public T addDisPool(string mName, string mPath, bool useActive = false, T mObject = null)
	{
		if (!listPrefabName.ContainsKey(mName))
		{
			T preObj = Resources.Load<T>(string.Format("{0}{1}", mPath, mName));

			listPrefab.Add(preObj);
			listPrefabName.Add(mName, preObj);
		}

		T obj = null;
		if (listPrefabName.ContainsKey(mName))
		{
			// A supplied mObject is pooled as it is, instead of a new copy.
			if (mObject == null)
			{
				obj = UnityEngine.GameObject.Instantiate(listPrefabName[mName]);
			}
			else
			{
				obj = mObject;
			}
			obj.name = mName;

			if (!dicPool.ContainsKey(mName))
			{
				dicPool[mName] = new List<T>();
			}
			dicPool[mName].Add(obj);
			if (obj is GameObject || obj is UnityEngine.Component)
			{
				GameObject g = null;
				if (obj is GameObject) g = obj as GameObject;
				else if (obj is UnityEngine.Component) g = (obj as UnityEngine.Component).gameObject;
				g.transform.parent = root;
				// useActive hides the object by deactivating it. Otherwise it stays active and is
				// moved above the origin, each parked object 100 units higher until the offset
				// passes 1,000,000 and wraps to 0. Example: the first goes to y 10100, the next to
				// 10200.
				if (useActive)
				{
					g.SetActive(false);
				}
				else
				{
					_desPointY += 100;
					_desPointX += 100;
					if (_desPointY > 1000000)
					{
						_desPointY = 0;
					}
					if (_desPointX > 1000000)
					{
						_desPointX = 0;
					}
					g.transform.position = new Vector3(0, 10000 + _desPointY, 0);
				}


			}
		}
		else
		{
			UnityEngine.Debug.LogError(string.Format("内存池中不存在名称为：{0}的预制体，请先添加后再获取。", mName));
		}

		return obj;
	}


	private float _desPointY = 0;
	private float _desPointX = 0;
	/// <summary>
	/// 销毁掉对象
	/// </summary>
	public void Despwan(T mObj, bool useActive = false)
	{
		// Objects not listed in dicOpen under their name are ignored, so a second despawn of the
		// same object does nothing.
		if (mObj == null)
		{
			return;
		}
		string n = mObj.name;
		if (dicOpen.ContainsKey(n))
		{
			if (dicOpen[n].Contains(mObj))
			{
				dicOpen[n].Remove(mObj);

				if (!dicPool.ContainsKey(n))
				{
					dicPool[n] = new List<T>();
				}
				dicPool[n].Add(mObj);
				if (mObj is GameObject || mObj is UnityEngine.Component)
				{
					GameObject g = null;
					if (mObj is GameObject) g = mObj as GameObject;
					else if (mObj is UnityEngine.Component) g = (mObj as UnityEngine.Component).gameObject;
					if (useActive)
					{
						g.SetActive(false);
					}
					g.transform.parent = root;
					if (!useActive)
					{
						_desPointY += 100;
						_desPointX += 100;
						if (_desPointY > 1000000)
						{
							_desPointY = 0;
						}
						if (_desPointX > 1000000)
						{
							_desPointX = 0;
						}
						g.transform.position = new Vector3(0, 10000 + _desPointY, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// 清理对象池
	/// </summary>
	/// <returns>释放的资源</returns>
	public void Clear()
	{
		ClearDic(dicOpen);
		ClearDic(dicPool);
	}

	protected void ClearDic(Dictionary<String, List<T>> mDic)
	{
		// Destroys every open and idle entry (a component's whole GameObject), then empties both
		// maps.
		foreach (var item in mDic.Values)
		{
			for (int i = 0; i < item.Count; i++)
			{
				if (item[i] != null)
				{
					UnityEngine.GameObject.Destroy(item[i] is UnityEngine.Component ? (item[i] as UnityEngine.Component).gameObject : item[i]);
				}
			}
			item.Clear();
		}
		mDic.Clear();
	}
}
