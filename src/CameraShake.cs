/*
 * Shakes the camera's local position for a short time after Shake is called. Awake saves the
 * inspector values so that every Shake restarts at full strength, and OnEnable records the rest
 * position. Update then jitters the camera around that position while the shake timer decays, and
 * puts it back when the timer runs out.
 */
using UnityEngine;




public class CameraShake : MonoBehaviour {
	

	//抖动的深度和衰减值 基础值

	public float shake = 0.2f;

	public float shakeAmount = 20f;
	public float decreaseFactor = 1f  ;

	public Transform camTransform;

	Vector3 originalPos;


	//单例对象
	public static CameraShake instance;

	bool isShake;

	float shakeCopy;
	float shakeAmountCopy;
	float decreaseFactorCopy;

	float newSize;
	float oldSize;
	
	

	void Awake()
	{
		instance = this;
		
		shakeCopy        = shake;
		shakeAmountCopy  = shakeAmount;
		decreaseFactorCopy = decreaseFactor;

		
		if (camTransform == null)
		{
            camTransform = GetComponent(typeof(Transform)) as Transform;
		}
		

	
		
		

	}
	
   	[ContextMenu("Shake")]
	public void Shake()
	{


		
		shake            = shakeCopy;
		shakeAmount      = shakeAmountCopy;
		decreaseFactor   = decreaseFactorCopy;

		
		isShake = true;
		
	}



	
	void OnEnable()
	{
        originalPos = camTransform.localPosition;
		
	}
	
	void Update ()
	{

		if (!isShake) {
			return;
		}
		
		
		// shake acts as a timer: with 0.2 and a decreaseFactor of 1 it lasts about 0.2 seconds,
		// and each frame the offset reaches up to shakeAmount units.
		if (shake > 0)

		{
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

			shake -= Time.deltaTime * decreaseFactor;

		}

		else

		{
			isShake = false;

			shake = 0f;

            camTransform.localPosition = originalPos;

		}
	}

	



}
