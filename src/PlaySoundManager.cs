using UnityEngine;

/// <summary>
/// Plays background music and sound effects from "Audio/". It is created on first use and
/// survives scene loads; the sound and music switches are saved in PlayerPrefs.
/// </summary>
public class PlaySoundManager : MonoBehaviour
{
    private static PlaySoundManager instance;

    private AudioSource music;
    private AudioSource sound;

    public static PlaySoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("PlaySoundManager");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<PlaySoundManager>();
                instance.music = obj.AddComponent<AudioSource>();
                instance.music.loop = true;
                instance.music.mute = !PlayerPrefsTools.GetBool("Option_Music_", true);
                instance.sound = obj.AddComponent<AudioSource>();
                instance.sound.mute = !PlayerPrefsTools.GetBool("Option_Sound_", true);
            }
            return instance;
        }
    }

    public static void PlayButtonSound()
    {
        Instance.PlayAudio("Button");
    }

    /// <summary>
    /// Plays a sound effect once; id is a mainland ID for a per-mainland clip, -1 for none.
    /// </summary>
    public void PlayAudio(string clip, int id = -1)
    {
        AudioClip audio = LoadClip(clip, id);
        if (audio != null)
        {
            sound.PlayOneShot(audio);
        }
    }

    /// <summary>
    /// Loops the mainland's background music.
    /// </summary>
    public void PlayMusic(string clip, int mainlandID)
    {
        music.clip = LoadClip(clip, mainlandID);
        if (music.clip != null)
        {
            music.Play();
        }
    }

    public void SetSound(bool on)
    {
        PlayerPrefsTools.SetData("Option_Sound_", on);
        sound.mute = !on;
    }

    public void SetMusic(bool on)
    {
        PlayerPrefsTools.SetData("Option_Music_", on);
        music.mute = !on;
    }

    private static AudioClip LoadClip(string clip, int mainlandID)
    {
        string path = mainlandID == -1 ? "Audio/" + clip : "Audio/Mainland" + mainlandID + "/" + clip;
        return Resources.Load<AudioClip>(path);
    }
}
