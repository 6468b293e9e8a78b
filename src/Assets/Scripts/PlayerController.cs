/*
 * While GameManager reports Playing, raises each train's speed every frame, helping the trailing
 * train more than the leading one. It also copies the first train's speed into the score
 * multiplier. GetTrainOutput turns the keys held for a train's list index into a turn choice.
 * Instance is set in Awake, and GetTrainOutput reads through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
	//Singleton instance
	private static PlayerController instance = null;
    public static PlayerController Instance { get { return instance; } }
    ControlManager controlManager = new ControlManager();

    public float speedUpRate;

    private float currSpeed;
    public List<TrainController> trains = new List<TrainController>();
    
	private void Awake()
	{
		instance = this;
	}

	void  Update ()
    {
        if (GameManager.Instance.gameState == GameManager.GameState.Playing)
        {
            for (int i = 0; i < trains.Count; i++)
            {
                TrainController currTrain = trains[i];
                // (i + 1) % 2 pairs index 0 with 1 and index 1 with 0, so each train is compared
                // with the other.
                TrainController otherTrain = trains[(i + 1) % 2];

                // Positive when the other train's lead cart is further along z, so the trailing
                // train gets the larger boost.
                float diff = (otherTrain.carts[0].transform.position.z - currTrain.carts[0].transform.position.z) *0.05f;

                // Acceleration never drops below half of speedUpRate. With speedUpRate 1: a train
                // 10 units behind gets diff 0.5, so its speed rises 1.5 per second. A train 20
                // units ahead gets diff -1, and max(0.5, 0) gives 0.5 per second.
                currTrain.CurrentSpeed += Mathf.Max(speedUpRate * 0.5f, speedUpRate + diff) * Time.deltaTime;
            }
            
            ScoreManager.Instance.speedMultiplier = trains[0].CurrentSpeed;
        }	
	}

    public static TurnOption GetTrainOutput(TrainController train)
    {
        // Left is tested before right, so holding both keys turns left. With no key held, or for a
        // train not in the list, the result is Straight.
        for(int i = 0; i < instance.trains.Count; i++)
        {
            if (instance.trains[i] == train)
            {
                if (Input.GetKey(instance.controlManager.TurnLeft(i)))
                    return TurnOption.Left;
                else if (Input.GetKey(instance.controlManager.TurnRight(i)))
                    return TurnOption.Right;
            }
        }
        return TurnOption.Straight;
    }
}
