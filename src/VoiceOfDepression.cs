/*
 * Counts down a repeating delay that sets CanShoot. When the player enters the trigger, each empty
 * Projectiles slot gets a new copy of fakeFragprefab.
 */
using UnityEngine;

public class VoiceOfDepression : MonoBehaviour
{
    public GameObject fakeFragprefab;
    public GameObject[] Projectiles;
    public float delayref;
    private float delay;
    private bool CanShoot = false;

    void Start()
    {
        delay = delayref;
    }

    void Update()
    {
        // Once the delay runs out, CanShoot is set and the countdown restarts from delayref.
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        CanShoot = true;
        delay = delayref;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Only null slots are filled, so existing projectiles are kept; with three slots and
            // one filled, two are spawned.
            for (int i = 0; i < Projectiles.Length; i++)
            {
                if (Projectiles[i] == null)
                {
                    // Spawns at fixed x 37.8 and z 0, at a random height between 10.5 and 39.2.
                    Projectiles[i] = Instantiate(fakeFragprefab, new Vector3(37.8f, Random.Range(10.50f, 39.20f), 0), Quaternion.identity);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
    }
}
