/*
 * Shows a full-screen black mask that fades in, runs a caller's action once the screen is fully
 * black, then fades back out and hides itself. Load creates one shared instance under the UI root
 * on first use and restarts it through Play, which resets the fade. Update then steps alpha each
 * frame and calls OnTweenFinish at the peak.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadMask : MonoBehaviour {

    public static LoadMask instance;
    private Image picMask;

    private System.Action callBack;

    private bool isPlay;
    private bool isAdd;
    private float alpha = 1;

    public float addTime = 0.5f;
    public float reduceTime = 0.3f;

    /// <summary>
    /// Calling again while a fade runs restarts it from transparent and replaces any pending
    /// callback.
    /// </summary>
    public static void Load(System.Action callBack)
    {
        if (instance == null)
        {
            instance = GameObject.Instantiate(ResourceManager.LoadView<LoadMask>("LoadMask"));
            instance.transform.SetParent(Singletons<ViewManager>.Instance.UIRoot);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
        }
        instance.gameObject.SetActive(true);
        instance.Play(callBack);
    }


    // Use this for initialization
    void Awake () {
	}

    private void Play(System.Action callBack)
    {
        if (picMask == null)
        { picMask = transform.GetComponentInChildren<Image>(); }
        // Moving to the last sibling draws the mask above the other views under the same parent.
        transform.SetAsLastSibling();
        this.callBack = callBack;
        picMask.color = new Color(0, 0, 0, 0);
        alpha = 0;
        isPlay = true;
        isAdd = true;



    }
	
	// Update is called once per frame
	void Update () {
        if(isPlay)
        {
            float time = 0;
            float offsetAlpha = 0;
            if (isAdd)
            {
                // The step is deltaTime/addTime, so with addTime 0.5 and deltaTime 0.02 alpha
                // rises 0.04 per frame and peaks after 25 frames.
                time = addTime / Time.deltaTime;
                offsetAlpha = 1 / time;
                alpha += offsetAlpha;
                if(alpha>=1)
                {
                    alpha = 1;
                    isAdd = false;
                    OnTweenFinish();
                }
            }
            else
            {
                time = reduceTime / Time.deltaTime;
                offsetAlpha = 1 / time;
                alpha -= offsetAlpha;
                if (alpha <=  0)
                {
                    alpha = 0;
                    isPlay = false;
                    gameObject.SetActive(false);
                }
            }
            picMask.color = new Color(0, 0, 0, alpha);
        }
	}

    void OnTweenFinish()
    {
        if (callBack != null)
        {
            callBack();
            // Clearing the callback keeps it from running twice for one Load.
            callBack = null;
        }
    }
}
