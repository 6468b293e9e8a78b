/*
 * Lists a section's entry and exit connections, which TrackGenerator matches by index when
 * chaining sections. At Start it adds a tiny trigger box at the section's origin for trigger
 * contact.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackSection : MonoBehaviour
{
    public enum SectionType
    {
        Left,
        Right
    }

    public SectionType startType;
    public SectionType endType;

    public List<InputConnection> inputConnections = new List<InputConnection>();
    public List<OutputConnection> outputConnections = new List<OutputConnection>();

	void Start ()
    {
	    BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        bc.size = new Vector3(.01f, .01f, .01f);
	}
}
