// Stand-in for NGUI's UIWidget: the base of the drawn UI elements, holding their size and tint.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = new Color(1f, 1f, 1f, 1f);
}
