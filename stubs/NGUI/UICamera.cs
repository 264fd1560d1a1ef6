// Stand-in for NGUI's UICamera: holds the screen position of the last touch or click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector2 lastEventPosition;
}
