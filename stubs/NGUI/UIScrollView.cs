// Stand-in for NGUI's UIScrollView: marks a scrollable area; nothing here drags it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
