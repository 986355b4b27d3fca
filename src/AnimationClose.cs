/*
 * Deactivates its GameObject one second after each enable, using a coroutine started in OnEnable.
 */
using UnityEngine;
using System.Collections;

public class AnimationClose : MonoBehaviour {

	void OnEnable()
	{
		StartCoroutine (YieldClose ());
	}

	IEnumerator YieldClose()
	{
		yield return new WaitForSeconds (1);
		gameObject.SetActive (false);
	}

}
