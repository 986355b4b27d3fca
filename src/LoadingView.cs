/*
 * Drives the startup loading screen. LoadScene starts a coroutine that precomputes level-up costs
 * through NumericalFormula, yielding one frame every 200 calls and updating the fill bar, then
 * loads scene index 1 when all calls are done. The GDPR buttons store consent, hide the panel and
 * start the game, or open the legal pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EnumCollection;
using CommonTools;
public class LoadingView : MonoBehaviour
{
    public static LoadingView Instance;
    public Image sldLoad;

    public GameObject GDPR;
    public Button btnGdpr;
    public Button btnUserAgreement;
    public Button btnPrivacyPolicy;

    float loadProgress;
    AsyncOperation loadScene;
    bool isLoadScene;
    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
    }



    /// <summary>
    /// Counter of completed calls, from which Load derives both the bar progress and the scene
    /// switch.
    /// </summary>
    int count;
    float time;
    IEnumerator Yield()
    {
        // 30 groups of 200 levels give 6000 calls, and the two 500-level loops below bring the
        // total to 7000.
        for (int j = 1; j <= 30; j++)
        {
            for (int i = 1; i <= 200; i++)
            {
                NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.MiningArea, j);
                count++;
                if (count % 200 == 0)
                {
                    yield return null;
                    Load();
                }
            }
        }

        for (int i = 1; i <= 500; i++)
        {
            NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.ElevatorWorker, 1);
            count++;
            if (count % 200 == 0)
            {
                yield return null;
                Load();
            }
        }

        for (int i = 1; i <= 500; i++)
        {
            NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.WarehouseWorker, 1);
            count++;
            if (count % 200 == 0)
            {
                yield return null;
                Load();
            }
        }
    }

    void Load()
    {
        // With count 3400 the bar fills to about 0.486. Since 7000 is a multiple of 200, the last
        // Load runs at exactly 7000 and starts the scene load.
        sldLoad.fillAmount = count / 7000f;
        if (count >= 7000f)
        {
            isLoadScene = true;
            loadScene = SceneManager.LoadSceneAsync(1);
        }
    }
    public void LoadScene()
    {
        StartCoroutine(Yield());
    }

    public void OnBtnGdprClick()
    {
        // Consent is saved to PlayerPrefs before the panel closes and the game starts.
        PlayerPrefsTools.SetData("GDPR", 1);
        GDPR.SetActive(false);
        SDKManager.LogGdprAgree();
        GameManager.Instance.GameStart();
    }

    public void OnBtnUserAgreementClick()
    {
        Application.OpenURL("https://legal.example/user-agreement");
    }

    public void OnBtnPrivacyPolicyClick()
    {
        Application.OpenURL("https://legal.example/privacy-policy");
    }
}
