/*
 * Describes one track piece that a train follows from an input connection, through a turn pivot,
 * to one of several outputs. The selected output is an index that switches cycle.
 * GetOutputConnection instead picks by turn direction. Both placement methods move in two legs,
 * entry to pivot and then pivot to exit. The pivot comes from the input when inputTrack is set and
 * from the output otherwise.
 */
using UnityEngine;

public class TrackPiece : MonoBehaviour
{
	public OutputConnection[] outConnections;
    public bool inputTrack; // true = input, false = output
    private int currOutputIndex = 0;

    public float trackLength = 1f;

    public OutputConnection CurrentOutConnection
    {
        get 
        {
            return outConnections[currOutputIndex];
        }
    }

    public void CycleOutput()
    {
        // Wraps around: with 3 outputs, index 2 goes to 0.
        currOutputIndex = (currOutputIndex + 1) % outConnections.Length;
    }

    public OutputConnection GetOutputConnection(TurnOption turnOption)
    {
        foreach (OutputConnection oc in outConnections)
        {
            if (oc.turnOption == turnOption)
                return oc;
        }

        // No output matches the turn, so the first output is the fallback. With no outputs the
        // result is null.
        if (outConnections.Length > 0)
            return outConnections[0];

        return null;
    }

    public void SetTrainTransform(out Vector3 pos, out Quaternion rot, InputConnection inConnection, OutputConnection outConnection, float percentage)
    {
        Transform turnPivot;
        if (inputTrack)
            turnPivot = inConnection.turnPivot;
        else
            turnPivot = outConnection.turnPivot;

        // The first leg covers 0 to centerFrac and the second covers the rest, each rescaled to
        // 0–1. With centerFrac 0.5, a percentage of 0.25 is halfway to the pivot, and 0.75 is
        // halfway from the pivot to the exit.
        if (percentage < outConnection.centerFrac)
        {
            rot = Quaternion.Slerp(inConnection.transform.rotation, turnPivot.rotation, percentage * (1f / outConnection.centerFrac));
            pos = Vector3.Lerp(inConnection.transform.position, turnPivot.position, percentage * (1f / outConnection.centerFrac));
        }
        else
        {
            rot = Quaternion.Slerp(turnPivot.rotation, outConnection.transform.rotation, (percentage - outConnection.centerFrac) * (1f / (1 - outConnection.centerFrac)));
            pos = Vector3.Lerp(turnPivot.position, outConnection.transform.position, (percentage - outConnection.centerFrac) * (1f / (1 - outConnection.centerFrac)));
        }
    }

    /// <summary>
    /// Moves a fixed distance per physics step instead of by fraction, and returns the progress it
    /// reached. The return is 0–0.5 on the entry leg and 0.5–1 on the exit leg, and it feeds back
    /// in as currFrac.
    /// </summary>
    public float SetTrainTransformBySpeed(out Vector3 pos, InputConnection inConnection, OutputConnection outConnection, Vector3 currPos, float speed, float currFrac)
    {
        Transform turnPivot;
        if (inputTrack)
            turnPivot = inConnection.turnPivot;
        else
            turnPivot = outConnection.turnPivot;

        float frac;
        if (currFrac < 0.5f)
        {
            // Dividing the step by the remaining distance moves exactly speed * fixedDeltaTime
            // units. For example, speed 10 and a 0.02 s step move 0.2 units, and 4 units remaining
            // gives t = 0.05. Lerp clamps t, so an overshoot stops at the pivot.
            pos = Vector3.Lerp( currPos, turnPivot.position, (speed*Time.fixedDeltaTime)/(turnPivot.position-currPos).magnitude);
            // Distance from the entry piece's origin as a share of that origin's distance to the
            // pivot, halved into 0–0.5.
            frac = ((pos-inConnection.trackPiece.transform.position).magnitude/ (turnPivot.position-inConnection.trackPiece.transform.position).magnitude)*0.5f;
        }
        else
        {
            pos = Vector3.Lerp( currPos, outConnection.transform.position, (speed*Time.fixedDeltaTime)/(outConnection.transform.position-currPos).magnitude);
            // Distance past the pivot as a share of the pivot-to-exit distance, mapped into 0.5–1.
            frac = ((pos - turnPivot.position).magnitude / (outConnection.transform.position - turnPivot.position).magnitude)*0.5f + 0.5f;
        }

        return frac;
    }
}
