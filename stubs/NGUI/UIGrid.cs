// Stand-in for NGUI's UIGrid: lays its active children out in a row, one cell width apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(index * cellWidth, 0f, child.localPosition.z);
            index++;
        }
    }
}
