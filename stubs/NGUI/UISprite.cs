// Stand-in for NGUI's UISprite and UI2DSprite: widgets that draw an image (no atlas ships here).
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName = "";
    float fill = 1f;

    // How much of the sprite is drawn, 0 to 1, as a filled bar does.
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }

    // NGUI sizes the sprite to its atlas image; without an atlas the current size stays.
    public void MakePixelPerfect()
    {
    }
}

public class UI2DSprite : UIWidget
{
}
