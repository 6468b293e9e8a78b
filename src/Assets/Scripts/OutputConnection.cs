/*
 * Marks one exit of a track piece: its turn pivot, its direction, its link to the next section's
 * entry, and centerFrac, the share of travel at which the pivot is reached.
 */
using UnityEngine;

public class OutputConnection : MonoBehaviour
{
    public Transform turnPivot;
    public TurnOption turnOption;
    public InputConnection nextConnection;
    public float centerFrac = 0.5f;
}
