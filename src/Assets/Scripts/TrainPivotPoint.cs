/*
 * Moves one point of a train along the track each frame. It advances its fraction along the
 * current piece by the train's speed, carries any overshoot onto the following pieces, and takes
 * its position and rotation from the piece's SetTrainTransform. Pivots of one train share exits:
 * on entering a piece, a pivot reuses the exit another pivot of the same train already holds
 * there, and only otherwise asks PlayerController for a turn.
 */
using UnityEngine;

public class TrainPivotPoint : MonoBehaviour
{
    public InputConnection inConnection;
    public float percentage;

    private OutputConnection outConnection;
    private TrainController train;

    public TrackPiece CurrentTrack
    {
        get { return inConnection.trackPiece; }
    }

    void Start()
    {
        train = transform.parent.GetComponent<TrainController>();
        PickOutConnection();
    }

    void Update()
    {
        // With speed 5, a 0.02 s frame and a 10-long piece, the fraction grows by 0.01.
        percentage += train.CurrentSpeed * Time.deltaTime / CurrentTrack.trackLength;
        while (percentage > 1f && outConnection.nextConnection != null)
        {
            // Overshoot is carried over as a distance: a fraction of 1.05 on a 10-long piece
            // leaves 0.5, which is 0.1 of a 5-long next piece.
            float distance = (percentage - 1f) * CurrentTrack.trackLength;
            inConnection = outConnection.nextConnection;
            percentage = distance / CurrentTrack.trackLength;
            PickOutConnection();
        }
        if (percentage > 1f)
            percentage = 1f;

        Vector3 pos;
        Quaternion rot;
        CurrentTrack.SetTrainTransform(out pos, out rot, inConnection, outConnection, percentage);
        transform.position = pos;
        transform.rotation = rot;
    }

    void PickOutConnection()
    {
        foreach (TrainPivotPoint pivot in train.gameObject.GetComponentsInChildren<TrainPivotPoint>())
        {
            if (pivot != this && pivot.CurrentTrack == CurrentTrack && pivot.outConnection != null)
            {
                outConnection = pivot.outConnection;
                return;
            }
        }

        TurnOption turnOption = PlayerController.GetTrainOutput(train);
        if (turnOption == TurnOption.Straight)
            outConnection = CurrentTrack.CurrentOutConnection;
        else
            outConnection = CurrentTrack.GetOutputConnection(turnOption);
    }
}
