// A button's onClick as an NGUI scene holds it: the object it calls and the method's name. A drag
// press also names the scroll view it drags, which takes no drag while disabled.
using UnityEngine;

public class ButtonLink : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public UIScrollView scrollView;
}
