/*
 * Lets the player click a switch to cycle its track piece's output and animates the handle toward
 * the new direction. The switch is refused while any cart is on the piece. At Start the handle is
 * found by child name if it is unassigned, and the initial output is randomised.
 */
using UnityEngine;
using System.Collections;

public class TrackSwitch : MonoBehaviour
{
    public TrackPiece trackPiece;
    public GameObject handle;

	// Use this for initialization
	void Start ()
    {
        if (handle == null)
        {
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
            {
                // Matches the child's exact name. If several children share it, the last one found
                // is used.
                if (t.gameObject.name == "pCylinder2")
                    handle = t.gameObject;
            }
        }
        Flip();
        // Random.Range(0, 3) on ints gives 0, 1 or 2, so a second flip happens two times in three.
        // With two outputs and no cart on the piece, the switch starts at index 1 a third of the
        // time and index 0 otherwise.
        if (Random.Range(0, 3) > 0)
            Flip();
	}

    void OnMouseDown()
    {
        Flip();
    }

    void Flip()
    {
        foreach (TrainController tc in PlayerController.Instance.trains)
        {
            foreach (TrainCart tcrt in tc.carts)
            {
                // A cart counts as on the piece if either its front or back pivot reports the
                // piece as its current track. Flipping would change the route under it.
                if (tcrt.backPivot.CurrentTrack == trackPiece || tcrt.frontPivot.CurrentTrack == trackPiece)
                    return;
            }
        }
        trackPiece.CycleOutput();
        switch (trackPiece.CurrentOutConnection.turnOption)
        {
            case TurnOption.Left:
                StartCoroutine(PullHandle(45));
                break;
            case TurnOption.Right:
                StartCoroutine(PullHandle(-45));
                break;
            case TurnOption.Straight:
                StartCoroutine(PullHandle(0));
                break;
        }
    }

    IEnumerator PullHandle(float degrees)
    {
        float frac = 0;
        float speed = 2f;
        while (frac < 1)
        {
            frac += speed * Time.deltaTime;
            // frac grows by 2 per second, so the swing takes about half a second at normal time
            // scale and freezes while paused. Slerp from the moving current rotation eases out,
            // and t ≥ 1 lands exactly on the target.
            handle.transform.rotation = Quaternion.Slerp(handle.transform.rotation, Quaternion.Euler(0, 0, degrees), frac);
            yield return null;
        }
    }
}
