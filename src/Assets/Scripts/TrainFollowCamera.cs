/*
 * Follows the trains' average position with a spring-damper. At Start it records how far the
 * carts' average z lies ahead of the camera. Each LateUpdate it springs the camera toward the
 * average x and that z distance behind, keeping its own height.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainFollowCamera : MonoBehaviour
{
    private float zOffset;

    public float stiffness;
    public float damping;
    Vector3 velocity = Vector3.zero;

    List<TrainCart> trainCarts = new List<TrainCart>();

	// Use this for initialization
	void Start ()
    {
        // Reads PlayerController from GameManager's GameObject, so both must sit on the same
        // object.
        foreach (TrainController tc in GameManager.Instance.GetComponent<PlayerController>().trains)
        {
            foreach (TrainCart tcart in tc.carts)
            {
                trainCarts.Add(tcart);
            }
        }

        float totalAveragePosZ = 0f;
        foreach (TrainCart tcart in trainCarts)
        {
            totalAveragePosZ += tcart.transform.position.z;
        }
        totalAveragePosZ /= trainCarts.Count;

        // Example: carts averaging z = 20 with the camera at z = 5 give zOffset 15, so the camera
        // aims to stay 15 units behind.
        zOffset = totalAveragePosZ - transform.position.z;
	}

    void LateUpdate()
    {        
        Vector3 averagePos = Vector3.zero;
        foreach (TrainCart tcart in trainCarts)
        {
            averagePos += tcart.transform.position;
        }
        averagePos /= trainCarts.Count;

        // Height is taken from the camera itself, so the spring acts only on x and z.
        Vector3 actualOffset = new Vector3(averagePos.x, transform.position.y, averagePos.z - zOffset);
        Vector3 delta = actualOffset - transform.position;      
        
        // Apply a spring-damper based acceleration model
        Vector3 acceleration = delta * stiffness - velocity * damping;
        // Velocity is updated before position. Stiffness 10, damping 5 and a 1-unit gap from rest
        // give acceleration 10; with a 0.02 s step, velocity becomes 0.2 and the camera moves
        // 0.004.
        velocity += acceleration * Time.deltaTime;        
        transform.position += velocity * Time.deltaTime;
    }
}
