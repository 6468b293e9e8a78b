/*
 * Builds the track as a chain of randomly chosen section prefabs laid forward from startTrans.
 * Awake places seven sections, and TrackDestroyer adds one more each time it destroys something.
 * Each new section must have as many inputs as the previous section has outputs. It is spawned at
 * a running position, wired output i to input i, and then shifted so the first exit and first
 * entry meet.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackGenerator : MonoBehaviour
{
    public TrackSection startSection;
    public List<GameObject> sectionPrefabs = new List<GameObject>();
    public Transform startTrans;
    public float sectionOffset;

    private TrackSection lastSection;
    private TrackSection currentSection;
    private Vector3 nextSectionPos;

    private static TrackGenerator instance;
    public static TrackGenerator Instance { get { return instance; } }

	// Use this for initialization
	void Awake ()
    {
        instance = this;
        nextSectionPos = startTrans.position;
        lastSection = startSection;
        // lastSection starts as startSection, so the first generated section connects to it.
        GenerateSections(7);
    }


    public void GenerateSections(int count)
    {
        // The first draw may not fit. The while loop below redraws until the input count matches,
        // and a fresh draw is taken after each placement.
        int rand = Random.Range(0, sectionPrefabs.Count);
        
        for (int i = 0; i < count; i++)
        {
            
            GameObject prefab = sectionPrefabs[rand];
            TrackSection prefabSection = prefab.GetComponent<TrackSection>();
            
            // A prefab fits only when its input count equals the previous section's output count,
            // which guarantees ConnectSections finds an input for every output.
            while (prefabSection.inputConnections.Count != lastSection.outputConnections.Count)
            {
                rand = Random.Range(0, sectionPrefabs.Count);
                prefab = sectionPrefabs[rand];
                prefabSection = prefab.GetComponent<TrackSection>();
            }
            
            GameObject sectionObj = (GameObject)Instantiate(prefab, nextSectionPos, Quaternion.identity);
            
            // Advances by a fixed step regardless of the snapping shift applied in
            // ConnectSections.
            nextSectionPos += (Vector3.forward * sectionOffset);
            
            currentSection = sectionObj.GetComponent<TrackSection>();
            if (lastSection != null)
                ConnectSections(lastSection, currentSection);
            lastSection = currentSection;
            rand = Random.Range(0, sectionPrefabs.Count);
        }
    }

    private void ConnectSections(TrackSection s1, TrackSection s2)
    {
        for(int i = 0; i < s1.outputConnections.Count; i++)
        {
            // Connections pair by list index, so output 2 of s1 leads into input 2 of s2.
            s1.outputConnections[i].nextConnection = s2.inputConnections[i];
        }
        // Snaps s2 so its first input sits on s1's first output. Output at (0,0,10) and input at
        // (1,0,9) give delta (-1,0,1).
        Vector3 translateDelta = s1.outputConnections[0].transform.position - s2.inputConnections[0].transform.position;
        s2.gameObject.transform.position += translateDelta;
    }
}
