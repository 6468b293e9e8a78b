/*
 * Marks where a train enters a track piece. It points at that piece and at the turn pivot used
 * when the piece's inputTrack is set.
 */
using UnityEngine;

public class InputConnection : MonoBehaviour
{
    public TrackPiece trackPiece;
    public Transform turnPivot;        
}
