/*
 * A hazard that jitters around its fixed spawn point and turns its Animator on after a random
 * delay. When a "Player" whose invulnerable value is zero or below enters it, it plays the hurt
 * sound and sends "Damaged" to the player. It then has LevelController.PlayerHit scatter up to
 * hitDropCount collected fragments near the player, spawns hitEffect and destroys itself.
 */
using UnityEngine;

public class DarkFragment : MonoBehaviour
{
    [SerializeField] float jitterTime = 0.75f;
    [SerializeField] float jitterDistance = 1.0f;

    [SerializeField] GameObject hitEffect;

    [SerializeField] float animateWaitMax = 2.0f;
    bool animateOnce = true;

    SoundManager sound;
    Animator anim;
    Vector3 startingPosition;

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
            transform.position = new Vector3(startingPosition.x + Random.Range(-jitterDistance, jitterDistance), startingPosition.y + Random.Range(-jitterDistance, jitterDistance), 0);
            // The wait before the next hop is 0 to 2 × jitterTime seconds, 0 to 1.5 with the
            // default.
            timer = jitterTime + Random.Range(-jitterTime, jitterTime);
        }
        else
        {
            timer -= Time.deltaTime;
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

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (other.GetComponent<Player>().invulnerable <= 0)
            {
                sound.playHurtSound();

                // SendMessage calls any method named Damaged on the player object's components and
                // passes this fragment as the argument.
                other.GetComponent<Player>().SendMessage("Damaged", gameObject);
                controller.PlayerHit();
                GameObject effect = Instantiate(hitEffect);
                effect.transform.position = transform.position;
                // Destroying the fragment after the effect is placed means each dark fragment can
                // hit the player only once.
                Destroy(gameObject);
            }
        }
    }
}
