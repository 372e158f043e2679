/*
 * Turns touch gestures into per-action values. The constructor reads a map of action names to
 * gesture names, skipping the Type entry, and gives each action a value of 0. It then subscribes
 * to the EasyTouch event of each gesture kind present. A gesture event sets every action mapped to
 * that gesture to 1. UpdateInput then decays each value to 0.5 and then to 0 on later calls.
 * GetAction reads the current value and returns 0 for any unknown action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TouchInputGetter : InputGetter {

    Dictionary<string, string> pInputParameters;
    Dictionary<string, float> pParameterValue;
    List<string> pKeyList;


    /// <summary>
    /// Constructing this getter also sets the shared usesTouch flag.
    /// </summary>
    public TouchInputGetter(Dictionary<string, DicEntry> anInputParameters)
    {
        GameData.usesTouch = true;
        pInputParameters = new Dictionary<string, string>();
        pParameterValue = new Dictionary<string, float>();
        bool tSwipe = false;
        bool tSimpleTap = false;
        bool tLongTap = false;
        bool tDoubleTap = false;
        bool tTouchDown = false;

        foreach (KeyValuePair<string, DicEntry> pair in anInputParameters)
        {
            if (pair.Key == "Type")
            {
                continue;
            }
            // Gesture names not listed here still get an action entry, but no handler ever raises
            // that entry above 0.
            switch (pair.Value.s)
            {
                case "SwipeUp":
                case "SwipeDown":
                case "SwipeLeft":
                case "SwipeRight":
                    tSwipe = true;
                    break;
                case "ShortTap":
                    tSimpleTap = true;
                    break;
                case "LongTap":
                    tLongTap = true;
                    break;
                case "DoubleTap":
                    tDoubleTap = true;
                    break;
                case "TouchDown":
                    tTouchDown = true;
                    break;
            }

            pParameterValue.Add(pair.Key, 0f);
            pInputParameters.Add(pair.Key, pair.Value.s);
        }

        // Each handler is added once, for all the entries of its gesture.
        if (tSwipe)
        {
            EasyTouch.On_Swipe += On_Swipe;
        }
        if (tSimpleTap)
        {
            EasyTouch.On_SimpleTap += On_SimpleTap;
        }
        if (tLongTap)
        {
            EasyTouch.On_LongTap += On_LongTap;
        }
        if (tDoubleTap)
        {
            EasyTouch.On_DoubleTap += On_DoubleTap;
        }
        if (tTouchDown)
        {
            EasyTouch.On_TouchDown += On_TouchDown;
        }

        // Loops walk this copy of the keys rather than pParameterValue itself, because writing
        // into a Dictionary while enumerating its own key collection can invalidate the
        // enumerator.
        pKeyList = new List<string>(pParameterValue.Keys);
    }

    /// <summary>
    /// One swipe event is checked against every swipe entry, so only the actions whose direction
    /// equals the gesture's swipe are set.
    /// </summary>
    void On_Swipe(Gesture gesture)
    {
        foreach (string key in pKeyList)
        {
            switch (pInputParameters[key])
            {
                case "SwipeUp":
                    if (gesture.swipe == EasyTouch.SwipeType.Up)
                    {
                        pParameterValue[key] = 1.0f;
                    }
                    break;
                case "SwipeDown":
                    if (gesture.swipe == EasyTouch.SwipeType.Down)
                    {
                        pParameterValue[key] = 1.0f;
                    }
                    break;
                case "SwipeLeft":
                    if (gesture.swipe == EasyTouch.SwipeType.Left)
                    {
                        pParameterValue[key] = 1.0f;
                    }
                    break;
                case "SwipeRight":
                    if (gesture.swipe == EasyTouch.SwipeType.Right)
                    {
                        pParameterValue[key] = 1.0f;
                    }
                    break;
            }
        }
    }

    void On_SimpleTap(Gesture gesture)
    {
        Debug.Log("Test: On_SimpleTap");
        foreach (string key in pKeyList)
        {
            if (pInputParameters[key] == "ShortTap")
            {
                pParameterValue[key] = 1.0f;
            }
        }
    }

    void On_TouchDown(Gesture gesture)
    {
        Debug.Log("Test: On_TouchDown");
        foreach (string key in pKeyList)
        {
            if (pInputParameters[key] == "TouchDown")
            {
                pParameterValue[key] = 1.0f;
            }
        }
    }

    void On_LongTap(Gesture gesture)
    {
        Debug.Log("Test: On_LongTap");
        foreach (string key in pKeyList)
        {
            if (pInputParameters[key] == "LongTap")
            {
                pParameterValue[key] = 1.0f;
            }
        }
    }

    void On_DoubleTap(Gesture gesture)
    {
        Debug.Log("Test: On_DoubleTap");
        foreach (string key in pKeyList)
        {
            if (pInputParameters[key] == "DoubleTap")
            {
                pParameterValue[key] = 1.0f;
            }
        }
    }

    /// <summary>
    /// Decay step: a fresh 1.0 becomes 0.5, and anything at 0.6 or less becomes 0. A tap that fires
    /// once therefore reads 1.0 until the next call, 0.5 for one more call, then 0.
    /// </summary>
    public override void UpdateInput()
    {
        foreach (string key in pKeyList)
        {
            if (pParameterValue[key] > 0.6f)
            {
                pParameterValue[key] = 0.5f;
            }
            else
            {
                pParameterValue[key] = 0;
            }
        }
    }

    /// <summary>
    /// Unconfigured action names read as 0 rather than throwing.
    /// </summary>
    public override float GetAction(string anAction)
    {
        if (pParameterValue.ContainsKey(anAction))
        {
            return pParameterValue[anAction];
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// Clears every action at once, dropping gestures that UpdateInput has not yet decayed.
    /// </summary>
    public override void Reset()
    {
        foreach (string key in pKeyList)
        {
            pParameterValue[key] = 0;
        }
    }
}
