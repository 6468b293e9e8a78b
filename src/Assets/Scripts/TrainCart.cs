/*
 * Keeps a cart placed between its front and back pivots until it is destroyed, then hands it to
 * physics. Touching a Hazard-tagged trigger blows up its own train. Touching a cart of another
 * train blows up both trains. Explode turns the cart into a falling rigidbody with an explosion
 * push and attached fire.
 */
using UnityEngine;

public class TrainCart : MonoBehaviour
{
    public TrainPivotPoint frontPivot;
    public TrainPivotPoint backPivot;

    public ParticleSystem explosion;
    public GameObject fire;

    bool destroyed = false;
    TrainController trainController;

    void Start ()
    {
        trainController = transform.parent.gameObject.GetComponent<TrainController>();
    }

    void LateUpdate()
    {
        if (!destroyed)
        {
            // Faces from the back pivot toward the front pivot and sits on the front pivot.
            transform.rotation = Quaternion.LookRotation(frontPivot.transform.position - backPivot.transform.position);
            transform.position = frontPivot.transform.position;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (destroyed)
            return;
        // The blast point is 2 units below the cart, so the explosion force pushes upward.
        if(col.gameObject.tag == "Hazard")
            transform.parent.GetComponent<TrainController>().Explode(transform.position - Vector3.up * 2f);
        // Carts of the same train share a TrainController and are ignored. Both carts may get this
        // trigger, but TrainController's exploded flag makes the repeat do nothing.
        if(col.tag == "TrainCart" && col.GetComponent<TrainCart>().trainController != trainController)
        {
            transform.parent.GetComponent<TrainController>().Explode(col.transform.position - Vector3.up * 2f);
            col.transform.parent.GetComponent<TrainController>().Explode(col.transform.position - Vector3.up * 2f);
        }
    }

    /// <summary>
    /// Once exploded, carts stop being triggers and collide physically, so contacts arrive here.
    /// Repeat Explode calls are absorbed by TrainController's flag.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "TrainCart")
        {
            transform.parent.GetComponent<TrainController>().Explode(collision.transform.position - Vector3.up * 2f);
            collision.collider.transform.parent.GetComponent<TrainController>().Explode(collision.transform.position - Vector3.up * 2f);            
        }
    }

    public void Explode(Vector3 pos)
    {
        if (!destroyed)
        {
            // Turns the cart solid and dynamic with gravity, and disables both pivot components.
            collider.isTrigger = false;
            rigidbody.useGravity = true;
            rigidbody.isKinematic = false;
            frontPivot.enabled = false;
            backPivot.enabled = false;

            destroyed = true;
            // Force 300 with radius 100, centred on the point passed in.
            rigidbody.AddExplosionForce(300f, pos, 100f);
            Instantiate(explosion, transform.position, Quaternion.identity);
            GameObject cFire = (GameObject)Instantiate(fire, transform.position, transform.rotation);
            // Parented so the fire follows the tumbling wreck.
            cFire.transform.parent = this.transform;
        }
    }
}
