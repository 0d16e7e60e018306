using UnityEngine;

/// <summary>
/// Music and sound on or off, kept and applied to the music source and the listener.
/// </summary>
public class SoundManager : CustomUnitySingletonPersistent<SoundManager>
{
    public AudioSource musicSource;

    internal bool musicEnabled
    {
        get { return PlayerPrefs.GetInt("music", 1) == 1; }
        set { PlayerPrefs.SetInt("music", value ? 1 : 0); apply(); }
    }

    internal bool soundEnabled
    {
        get { return PlayerPrefs.GetInt("sound", 1) == 1; }
        set { PlayerPrefs.SetInt("sound", value ? 1 : 0); apply(); }
    }

    protected override void CustomAwake()
    {
        apply();
    }

    void apply()
    {
        musicSource.mute = !musicEnabled;
        AudioListener.volume = soundEnabled ? 1 : 0;
    }
}
