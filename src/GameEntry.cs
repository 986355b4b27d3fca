using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds each scene's root objects when the scene loads. Scene 0 holds the loading
/// screen, scene 1 the UI root, camera, guides and pool, and opens MainView.
/// </summary>
public class GameEntry : MonoBehaviour
{
    [RuntimeInitializeOnLoadMethod]
    private static void OnLoad()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            BuildLoading();
        }
        else
        {
            BuildMain();
        }
    }

    /// <summary>
    /// The loading canvas: the fill bar and the GDPR panel with its three buttons, wired once here.
    /// </summary>
    private static void BuildLoading()
    {
        GameObject root = new GameObject("Loading", typeof(RectTransform));
        root.AddComponent<Canvas>();
        Image sldLoad = NewUI("sldLoad", root.transform).AddComponent<Image>();
        sldLoad.fillAmount = 0;
        GameObject gdpr = NewUI("GDPR", root.transform);
        LoadingView view = root.AddComponent<LoadingView>();
        view.sldLoad = sldLoad;
        view.GDPR = gdpr;
        view.btnGdpr = NewUI("btnGdpr", gdpr.transform).AddComponent<Button>();
        view.btnUserAgreement = NewUI("btnUserAgreement", gdpr.transform).AddComponent<Button>();
        view.btnPrivacyPolicy = NewUI("btnPrivacyPolicy", gdpr.transform).AddComponent<Button>();
        view.btnGdpr.onClick.AddListener(view.OnBtnGdprClick);
        view.btnUserAgreement.onClick.AddListener(view.OnBtnUserAgreementClick);
        view.btnPrivacyPolicy.onClick.AddListener(view.OnBtnPrivacyPolicyClick);
        root.AddComponent<GameEntry>();
    }

    /// <summary>
    /// Scene 0's start, after LoadingView.Awake has set LoadingView.Instance. One GameManager serves
    /// the whole run, so a mine switch starts the same one again.
    /// </summary>
    private void Start()
    {
        if (GameManager.Instance == null)
        {
            new GameManager();
        }
        bool agreed = PlayerPrefsTools.HasKey("GDPR");
        LoadingView.Instance.GDPR.SetActive(!agreed);
        if (agreed)
        {
            GameManager.Instance.GameStart();
        }
    }

    /// <summary>
    /// The main scene: UI root, camera, guides (from Config/Guide), the pool kept across loads, then
    /// MainView.
    /// </summary>
    private static void BuildMain()
    {
        GameObject uiRoot = new GameObject("UIRoot", typeof(RectTransform));
        uiRoot.AddComponent<Canvas>();

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();
        CameraAnchor.Init();

        GuideManager guide = new GameObject("GuideManager").AddComponent<GuideManager>();
        string json = Resources.Load<TextAsset>("Config/Guide").text;
        guide.listGuide = JsonMapper.ToObject<List<GuideItem>>(json);

        if (PoolManager.instance == null)
        {
            GameObject pool = new GameObject("PoolManager");
            pool.AddComponent<PoolPrefab>();
            pool.AddComponent<PoolManager>();
        }

        Singletons<ViewManager>.Instance.UIRoot = uiRoot.transform;
        Singletons<ViewManager>.Instance.OpenView<MainView>();
    }

    private static GameObject NewUI(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }
}
