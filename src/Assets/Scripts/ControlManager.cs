/*
 * Maps a player index to turn keys. Index 0 gets A and D, index 1 gets the left and right arrows,
 * and any other index gets KeyCode.None. PlayerController passes each train's position in its list
 * as the index.
 */
using UnityEngine;

public class ControlManager
{
    public KeyCode TurnLeft(int id)
    {
        switch(id)
        {
            case 0:
                return KeyCode.A;
            case 1:
                return KeyCode.LeftArrow;
            default:
                return KeyCode.None;
        }
    }

    public KeyCode TurnRight(int id)
    {
        switch(id)
        {
            case 0:
                return KeyCode.D;
            case 1:
                return KeyCode.RightArrow;
            default:
                return KeyCode.None;
        }
    }
}
