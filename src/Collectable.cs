/*
 * A fragment that hops to random offsets around a home position at irregular intervals, lets that
 * home drift by a slowing velocity, and turns its Animator on once after a random delay. When a
 * "Player" whose invulnerable value is zero or below touches it, it plays the collect sound, hands
 * itself to LevelController.Collected, which moves it to the collected list and deactivates it,
 * and spawns collectEffect. LevelController.PlayerHit later scatters it again through
 * resetStartingPosition and velocity.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    [SerializeField] float jitterTime = 0.75f;
    [SerializeField] float jitterDistance = 1.0f;

    [SerializeField] GameObject collectEffect;

    [SerializeField] float animateWaitMax = 2.0f;
    bool animateOnce = true;

    SoundManager sound;
    Animator anim;
    Vector3 startingPosition;

    /// <summary>
    /// Set by LevelController.PlayerHit to positive values between hitDropSpeedMin and
    /// hitDropSpeedMax, 1 to 2 by default.
    /// </summary>
    public Vector3 velocity = Vector3.zero;

    float timer;
    LevelController controller;

    float animateTimer;

    void Start()
    {
        timer = jitterTime;
        startingPosition = transform.position;
        controller = FindObjectOfType<LevelController>();

        anim = GetComponent<Animator>();
        animateTimer = Random.Range(0.0f, animateWaitMax);
        anim.enabled = false;

        sound = FindObjectOfType<SoundManager>();
    }

    void Update()
    {
        if (timer <= 0)
        {
            // Each hop lands within ±jitterDistance of the home on x and y, and z is always set to
            // 0.
            transform.position = new Vector3(startingPosition.x + Random.Range(-jitterDistance, jitterDistance), startingPosition.y + Random.Range(-jitterDistance, jitterDistance), 0);
            // The next wait is jitterTime plus a random value in ±jitterTime, so with 0.75 it
            // falls between 0 and 1.5 seconds.
            timer = jitterTime + Random.Range(-jitterTime, jitterTime);
        }
        else
        {
            timer -= Time.deltaTime;
        }

        if (velocity != Vector3.zero)
        {
            // The home moves, not the shown position, so later hops follow the drift. This
            // two-argument Vector3 gives the home z 0.
            startingPosition = new Vector3(startingPosition.x + velocity.x * Time.deltaTime, startingPosition.y + velocity.y * Time.deltaTime);
        }

        // Only positive components decay. At 60 fps the Lerp factor is 3/60, so each frame removes
        // about 5% of the speed. A negative component is left unchanged.
        if (velocity.x > 0)
        {
            velocity.x = Mathf.Lerp(velocity.x, 0, Time.deltaTime * 3);
        }

        if (velocity.y > 0)
        {
            velocity.y = Mathf.Lerp(velocity.y, 0, Time.deltaTime * 3);
        }

        if (animateTimer > 0)
        {
            animateTimer -= Time.deltaTime;
        }
        else if (animateOnce)
        {
            anim.enabled = true;
            animateOnce = false;
        }
    }

    public void resetStartingPosition(Vector3 newPos)
    {
        startingPosition = newPos;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (other.GetComponent<Player>().invulnerable <= 0)
            {
                //play sfx
                sound.playCollectSound();

                controller.Collected(this.gameObject);
                GameObject effect = Instantiate(collectEffect);
                effect.transform.position = transform.position;
            }
        }
    }
}
