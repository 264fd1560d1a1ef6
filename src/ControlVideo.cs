/*
 * Keeps a single ControlVideo across scene loads. The first instance becomes the static
 * controlVideo and survives loads, while later copies destroy their own object. ShowIcon and
 * ShowBanner toggle the video icon and banner.
 */
using UnityEngine;

public class ControlVideo : MonoBehaviour {
    public static ControlVideo controlVideo;
    public bool isStart;
    public GameObject IconVideo;
    public GameObject BannerVideo;
    // Use this for initialization
    void Awake()
    {
        if(controlVideo == null)
        {
            controlVideo = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }
    public void ShowIcon(bool check)
    {
        IconVideo.SetActive(check);
    }
    public void ShowBanner(bool check)
    {
        BannerVideo.SetActive(check);
    }
}
