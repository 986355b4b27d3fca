/*
 * Settings popup with sound and music toggles. OnOpen loads the saved choices, both defaulting to
 * on, through the IsSound and IsMusic properties, whose setters redraw the ON/OFF label and the
 * button sprite. Each click flips its property and passes the new value to PlaySoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingView : ViewBase
{
    private Button btnClose;
    private Button btnSound;
    private Button btnMusic;
    private Text lblSoundOff;
    private Text lblMuiscOff;
    /// <summary>
    /// Backing fields for IsSound and IsMusic; set them through the properties so the widgets stay
    /// in step.
    /// </summary>
    private bool isSound;
    private bool isMusic;

    protected override void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        btnMusic = GameTools.FindComponent<Button>(transform, "GroupBackGround/picBg/GroupList/btnMusic/picBG");
        btnSound = GameTools.FindComponent<Button>(transform, "GroupBackGround/picBg/GroupList/btnSound/picBG");
        lblSoundOff = GameTools.FindComponent<Text>(transform, "GroupBackGround/picBg/GroupList/btnSound/lblOff");
        lblMuiscOff = GameTools.FindComponent<Text>(transform, "GroupBackGround/picBg/GroupList/btnMusic/lblOff");
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnMusic.onClick.AddListener(OnBtnMusicClick);
        btnSound.onClick.AddListener(OnBtnSoundClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnMusic.onClick.RemoveAllListeners();
        btnSound.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The setter stores the value and swaps the label and sprite: on shows UI_shezhi01a, off shows
    /// UI_shezhi01b.
    /// </summary>
    public bool IsSound
    {
        get { return isSound; }
        set
        {
            isSound = value;
            lblSoundOff.text = isSound ? "ON" : "OFF";
            if (isSound)
            {
                btnSound.GetComponent<Image>().sprite = ResourceManager.LoadTexture("UI_shezhi01a");
            }
            else
            {
                btnSound.GetComponent<Image>().sprite = ResourceManager.LoadTexture("UI_shezhi01b");
            }
        }
    }

    public bool IsMusic
    {
        get { return isMusic; }
        set
        {
            isMusic = value;
            lblMuiscOff.text = isMusic ? "ON" : "OFF";
            if (isMusic)
            {
                btnMusic.GetComponent<Image>().sprite = ResourceManager.LoadTexture("UI_shezhi03a");
            }
            else
            {
                btnMusic.GetComponent<Image>().sprite = ResourceManager.LoadTexture("UI_shezhi03b");
            }
        }
    }

    /// <summary>
    /// Assigning through the properties redraws the saved state on every open; a missing key counts
    /// as on.
    /// </summary>
    public override void OnOpen(object[] value)
    {
        base.OnOpen(value);
        IsSound = PlayerPrefsTools.GetBool("Option_Sound_", true);
        IsMusic = PlayerPrefsTools.GetBool("Option_Music_", true);
    }

    private void OnBtnSoundClick()
    {
        PlaySoundManager.PlayButtonSound();
        // The property setter redraws the button, and SetSound passes the new state on to the
        // sound manager.
        IsSound = !IsSound;
        PlaySoundManager.Instance.SetSound(IsSound);
    }

    private void OnBtnMusicClick()
    {
        PlaySoundManager.PlayButtonSound();
        IsMusic = !IsMusic;
        PlaySoundManager.Instance.SetMusic(IsMusic);
    }
}
