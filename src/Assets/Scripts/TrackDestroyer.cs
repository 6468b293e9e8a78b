/*
 * Destroys whatever enters its trigger and generates one new track section in return.
 */
using UnityEngine;

public class TrackDestroyer : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        Destroy(col.gameObject);
        TrackGenerator.Instance.GenerateSections(1);
    }
}
