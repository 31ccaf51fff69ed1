/*
 * Test screen with a horizontal strip of ten buttons that scrolls by touch. Update turns a
 * single-finger drag into scrollPosition changes, and OnGUI draws the scroll view at that
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public class Level : MonoBehaviour
{
    public Vector2 scrollPosition = Vector2.zero;
    public int buttonWidth = 70;
    public GUIStyle scrollViewBarStyle;

    private int selected = -1;
    private float scrollVelocity;
    private float timeTouchPhaseEnded;
    private float previousDelta;

    public virtual void Update()
    {
        if (Input.touchCount == 0)
            return;

        var touch = Input.touches[0];

        if (touch.phase == TouchPhase.Began)
        {
            previousDelta = 0;
            scrollVelocity = 0;
        }
        else if (touch.phase == TouchPhase.Canceled)
        {
            selected = -1;
            previousDelta = 0;
        }
        else if (touch.phase == TouchPhase.Moved)
        {
            selected = -1;
            previousDelta = touch.deltaPosition.x;
            // Subtracting the delta makes the content follow the finger: dragging left by 30
            // pixels moves the view 30 to the right.
            scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if (selected > -1)
            {
                Debug.Log("Player selected row " + selected);
            }
            else
            {
                // Fling speed in pixels per second, taken from the last frame of movement.
                scrollVelocity = touch.deltaPosition.x / touch.deltaTime;
                timeTouchPhaseEnded = Time.time;
            }
        }
    }

    public virtual void OnGUI()
    {
        // The content is buttonWidth * 20 wide, which is 1400 with the default 70. Buttons at x =
        // 140 * i + 20 therefore leave a gap of one button width between each pair.
        scrollPosition = GUI.BeginScrollView(new Rect(124.5f, 100f, 775f, 100f),
            scrollPosition,
            new Rect(0, 0f, buttonWidth * 20f, 0f));
        for (var i = 0; i < 10; i++)
            if (GUI.Button(new Rect(buttonWidth * i * 2 + 20, 10f, buttonWidth, buttonWidth), "BTN"))
                print("Testing " + i);

        GUI.EndScrollView();

        if (GUI.Button(new Rect(0, 0, 100, 100), "BTN"))
            print("Testing ");
    }
}
