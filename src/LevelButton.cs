/*
 * Raises an event carrying this button's level index when pressed; LevelButtons sets the index and
 * listens for the event.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
    public int levelID;

    public event Delegates.IntDelegate EventButtonPressed;

    void ButtonPressed()
    {
        if(EventButtonPressed != null)
            EventButtonPressed(levelID);
    }
}
