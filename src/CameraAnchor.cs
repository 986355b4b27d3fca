/*
 * Keeps a child "center" transform at the world point under the main camera's viewport center.
 * Init adds the component to the main camera when no instance exists, then recomputes that point.
 */
using UnityEngine;



public class CameraAnchor : MonoBehaviour {
	public static CameraAnchor Instance;
	public bool onAwake;

	[HideInInspector]
	public Transform  center;
	public static void Init(){
		if (Instance == null) {
			Camera.main.gameObject.AddComponent<CameraAnchor> ();
		}
		Instance.CheckAnchor ();
	}
	void Awake(){
		Instance = this;
		if (onAwake) {
			CheckAnchor ();
		}
	}
	public void CheckAnchor(){
			if (center == null) {
				center = new GameObject ("center").transform;
				center.SetParent (transform);
			}
			Vector3 pos = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 0));
			center.position = pos;
	}
}
