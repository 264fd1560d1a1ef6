// Stand-in for NGUI's UICenterOnChild: remembers which child of a scrolled list is centered.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject centered;

    // The child last centered on; until CenterOn is called, the first child.
    public GameObject centeredObject
    {
        get
        {
            if (centered == null && transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return centered;
        }
    }

    public void CenterOn(Transform target)
    {
        centered = target == null ? null : target.gameObject;
    }
}
