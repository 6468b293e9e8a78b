// Stands in for Unity: the engine's components the scripts use, plain (no rendering, sound or
// dynamics), and the Standard Assets' BlurEffect.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
                {
                    if (camera.enabled && camera.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Plays nothing here and PlayOneShot is empty too, unlike Unity, where both start the clip
        /// sounding.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 gap = transform.position - other.transform.position;
            Vector3 reach = (size + other.size) / 2f;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }
    }

    public class Collision
    {
        public Collider collider;

        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Applies no force, unlike Unity, which pushes the body away from the explosion point.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }
}

public class BlurEffect : UnityEngine.MonoBehaviour
{
}
