using UnityEngine;

/// <summary>
/// The reward panel's icon and the kind of reward it shows. IDtrathuong: 1 a gift's coins, 2 an
/// item (already granted), 5 the boss's coins.
/// </summary>
public class LuckySpinUI : MonoBehaviour
{
    public static LuckySpinUI luckyspin;
    public static int IDtrathuong;
    public UISprite sprIcon;
    void Awake()
    {
        luckyspin = this;
    }
}
