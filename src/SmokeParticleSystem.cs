/*
 * Plays its particles on start and destroys the object once they have finished, but only while
 * parented under an object with a Forest component.
 */
using UnityEngine;

public class SmokeParticleSystem : MonoBehaviour
{
    [SerializeField]
    ParticleSystem particles;
    // Use this for initialization
    void Start()
    {
        particles.Play();
    }

    void Update()
    {
        if (!particles.IsAlive() && transform.parent && transform.parent.GetComponent<Forest>() != null)
        {
            Destroy(gameObject);
        }
    }
}
