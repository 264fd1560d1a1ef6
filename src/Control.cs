/*
 * Turns UICamera press and drag events on this object into left or right commands. A release
 * without a drag is a tap: ClickRight when the press was right of screen centre, ClickLeft
 * otherwise. A horizontal move of 100 pixels or more from the press point calls DragRight or
 * DragLeft and sets dragging, so that release is not also taken as a tap.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
    Vector3 firstPos;
    bool dragging = false;
	void Start ()
    {
	    
	}
	
	void Update ()
    {
	}
    void OnPress(bool pressed)
    {
        if(pressed == true)
        {
            firstPos = UICamera.lastEventPosition - new Vector2(Screen.width / 2, Screen.height / 2);
        }
        else
        {
            if(dragging == false)
            {
                if(firstPos.x > 0)
                {
                    GameControl.gamecontrol.ClickRight();
                }
                else
                {
                    GameControl.gamecontrol.ClickLeft();
                }
            }
            else
            {
                dragging = false;
            }   
        }
    }
    void OnDrag(Vector2 delta)
    {
        Vector3 currentPos = UICamera.lastEventPosition - new Vector2(Screen.width / 2, Screen.height / 2);
        Vector3 differ = currentPos - firstPos;
        // This fires on each drag event past the threshold, so one long drag can call DragRight or
        // DragLeft many times.
        if (differ.x >= 100)
        {
            dragging = true;
            GameControl.gamecontrol.DragRight();
        }
        else if(differ.x <= -100)
        {
            dragging = true;
            GameControl.gamecontrol.DragLeft();
        }
    }
}
