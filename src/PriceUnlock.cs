using UnityEngine;

/// <summary>
/// Sits on each weapon group and the helmet group of the shop grid: the price of a random unlock
/// from that group (0 means the group can't be bought that way).
/// </summary>
public class PriceUnlock : MonoBehaviour
{
    public int Price;
}
