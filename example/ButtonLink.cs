// A button's onClick as an NGUI scene holds it: the object it calls and the method's name.
using UnityEngine;

public class ButtonLink : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
}
