using UnityEngine;

/// <summary>
/// Background music. MusicOff mirrors PlayerPrefs "music" (1 off); MenuControl's music buttons set
/// it, and the music follows within a frame.
/// </summary>
public class Music : MonoBehaviour
{
    public static Music music;
    public static bool MusicOff;
    public AudioSource Audio;
    void Awake()
    {
        music = this;
        MusicOff = PlayerPrefs.GetInt("music") == 1;
        if (Audio == null)
        {
            Audio = GetComponent<AudioSource>();
        }
    }
    void Start()
    {
        // The settings button shows the saved switch.
        if (MusicOff)
        {
            MenuControl.menucontrol.BtnMusicOff();
        }
        else
        {
            MenuControl.menucontrol.BtnMusicOn();
        }
    }
    void Update()
    {
        if (MusicOff && Audio.isPlaying)
        {
            Audio.Stop();
        }
        else if (!MusicOff && !Audio.isPlaying)
        {
            Audio.Play();
        }
    }
}
