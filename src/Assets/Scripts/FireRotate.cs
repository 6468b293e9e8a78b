/*
 * Each frame turns the object so its forward axis points world up, using its parent's backward
 * direction as the up hint.
 */
using UnityEngine;

public class FireRotate : MonoBehaviour
{
	void Update ()
    {
        transform.rotation = Quaternion.LookRotation(Vector3.up, -transform.parent.forward);
	}
}
