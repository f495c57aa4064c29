/*
 * Triggers a one-shot hit effect. Start turns the BoxCollider into a trigger. The first collider
 * whose tag contains tagToCompare turns the box off, optionally hides the mesh and invokes the
 * UnityEvent, then spawns particles at spawnPosition, plays the clip and briefly slows time. The
 * particles are destroyed after 3 s and the object itself 0.1 s later.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class EnableParticlesOnTrigger : MonoBehaviour
{
    public GameObject particlesToSpawn;
    public Transform spawnPosition;

    public bool playSound = true;
    public AudioClip clipToPlay;
    private AudioSource audioSource;

    public bool doSlowMotion = true;
    public float slowMotionTime = 0.1f;
    public float slowMotionDuration = 0.1f;
    public bool canInvokeEvents;
    public bool disableMeshRenderer;

    public string tagToCompare;
    public UnityEvent eventToInvoke;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        GetComponent<BoxCollider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        string tagToCheck = other.gameObject.tag;
        // A substring match, so any tag that contains tagToCompare counts, not only an exact
        // match.
        if (tagToCheck.Contains(tagToCompare))
        {
            // Turning the collider off keeps later contacts from firing the effect again during
            // the 3.1 s before the object is destroyed.
            GetComponent<BoxCollider>().enabled = false;

            if (disableMeshRenderer)
            {
                GetComponent<MeshRenderer>().enabled = false;
            }
            
            if (canInvokeEvents)
            {
                eventToInvoke.Invoke();
            }

            SpawnParticles(other);
        }
    }


    void SpawnParticles(Collider other)
    {
        GameObject particles = Instantiate(particlesToSpawn, spawnPosition.position, Quaternion.identity);
        if (playSound)
        {
            PlaySound();
        }
        if (doSlowMotion)
        {
            SlowMotion();
        }
        Destroy(particles, 3f);
        Destroy(gameObject, 3.1f);
    }

    void PlaySound()
    {
        audioSource.clip = clipToPlay;
        audioSource.Play();
    }

    void SlowMotion()
    {
        Time.timeScale = slowMotionTime;
        // Scales the physics step with time, assuming the usual 0.02 s step: timeScale 0.1 gives
        // 0.002 s, so physics keeps stepping the same number of times per real second.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        // Invoke counts scaled time, so slowMotionDuration 0.1 at timeScale 0.1 lasts about one
        // real second.
        Invoke("TimeScaleToOne", slowMotionDuration);
    }

    void TimeScaleToOne()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }

}
