using UnityEngine;

/// <summary>
/// The words the scripts put together at run time, in the language of PlayerPrefs "Language" (0
/// English, 1 Vietnamese): the reward text and the weapon names of the shop.
/// </summary>
public class MultiLanguage : MonoBehaviour
{
    public static MultiLanguage multiLanguage;
    public UILabel Yougain;
    public string Coins;
    public string Shield;
    public string LongAxe;
    public string LongBlade;
    public string Knife;
    public string Axe;
    public string LongStick;
    public string Hat;
    void Awake()
    {
        multiLanguage = this;
        ChangeLanguage();
    }
    public void ChangeLanguage()
    {
        if (PlayerPrefs.GetInt("Language") == 1)
        {
            Yougain.text = "Bạn nhận được";
            Coins = "xu";
            Shield = "Khiên";
            LongAxe = "Rìu dài";
            LongBlade = "Đao dài";
            Knife = "Dao";
            Axe = "Rìu";
            LongStick = "Gậy dài";
            Hat = "Mũ";
        }
        else
        {
            Yougain.text = "You gain";
            Coins = "Coins";
            Shield = "Shield";
            LongAxe = "Long Axe";
            LongBlade = "Long Blade";
            Knife = "Knife";
            Axe = "Axe";
            LongStick = "Long Stick";
            Hat = "Hat";
        }
    }
}
