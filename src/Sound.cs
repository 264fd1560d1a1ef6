using UnityEngine;

/// <summary>
/// Interface sounds. SoundOff mirrors PlayerPrefs "sound" (1 off), which MenuControl's sound
/// buttons switch.
/// </summary>
public class Sound : MonoBehaviour
{
    public static Sound sound;
    public static bool SoundOff;
    public AudioSource Audio;
    public AudioClip ClipButton;
    public AudioClip ClipChonvukhi;
    public AudioClip ClipSpin;
    public AudioClip ClipHettien;
    void Awake()
    {
        sound = this;
        SoundOff = PlayerPrefs.GetInt("sound") == 1;
        if (Audio == null)
        {
            Audio = GetComponent<AudioSource>();
        }
    }
    void Start()
    {
        // The settings button shows the saved switch.
        if (SoundOff)
        {
            MenuControl.menucontrol.BtnSoundOff();
        }
        else
        {
            MenuControl.menucontrol.BtnSoundOn();
        }
    }
    public void ClickButton()
    {
        Play(ClipButton);
    }
    // Choosing a weapon or a helmet.
    public void ClickChonvukhi()
    {
        Play(ClipChonvukhi);
    }
    // Each step of the random unlock spin.
    public void SpinRandom()
    {
        Play(ClipSpin);
    }
    // Not enough coins.
    public void Hettien()
    {
        Play(ClipHettien);
    }
    void Play(AudioClip clip)
    {
        if (SoundOff)
        {
            return;
        }
        Audio.clip = clip;
        Audio.Play();
    }
}
