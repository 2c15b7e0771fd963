using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    [SerializeField]
    public int fragmentsInScene;

    [SerializeField]
    public int fragmentsRequired = 50;

    [SerializeField]
    public int fragmentsCollected;

    [SerializeField]
    private float fragmentVisibleDistance = 100;

    [SerializeField]
    private int hitDropCount = 5;

    [SerializeField]
    private float hitDropSpeedMin = 1;

    [SerializeField]
    private float hitDropSpeedMax = 2;

    [SerializeField]
    int level;

    private List<GameObject> wildFragments;
    private List<GameObject> collectedFragments;

    private GameObject player;

    SoundManager sound;

    public bool completedOnce = true;
    public bool collectedEnough = false;

    // Start is called before the first frame update
    void Start()
    {
        // make lists to sort and count fragments
        wildFragments = new List<GameObject>();
        collectedFragments = new List<GameObject>();

        // find all the collectable objects in scene
        Collectable[] fragments = FindObjectsOfType<Collectable>();

        for (int i = 0; i < fragments.Length; i++)
        {
            // add all the collectables to the list of wild fragments
            wildFragments.Add(fragments[i].gameObject);
        }

        // record the amount of fragments in the scene
        fragmentsInScene = wildFragments.Count;
        Debug.Log("Found " + fragmentsInScene + " fragments in scene.");

        // get the player so we can compare distance from them
        player = FindObjectOfType<Player>().gameObject;

        sound = FindObjectOfType<SoundManager>();
        sound.playMusicOnLoop(level);
    }

    // Update is called once per frame
    void Update()
    {
        fragmentsCollected = collectedFragments.Count;

        // go through all the collectables
        foreach (GameObject fragment in wildFragments)
        {
            // find distance between fragment and player
            if (Vector3.Distance(player.transform.position, fragment.transform.position) > fragmentVisibleDistance)
            {
                // disable the fragment so it doesn't enable the colliders or animation etc. just the meshrender
                fragment.SetActive(false);
            }
            else
            {
                fragment.SetActive(true);
            }
        }
    }

    // called from player and other objects when player is hit or expected to reset
    public void PlayerHit()
    {
        // make sure there are more collected fragments than the amount dropped per hit
        int collectedAmount = collectedFragments.Count;
        int hitAmount = hitDropCount;
        // The drop is clamped to what is held. For example, with 3 held and hitDropCount 5, all 3
        // drop.
        if (collectedAmount < hitAmount)
        {
            hitAmount = collectedAmount;
        }

        // go through all collected fragments
        for (int i = hitAmount - 1; i >= 0; i--)
        {
            // find the fragment
            GameObject fragment = collectedFragments[i];
            Collectable collectable = fragment.GetComponent<Collectable>();
            // move it to the player
            fragment.transform.position = player.transform.position;
            // reset component
            collectable.resetStartingPosition(player.transform.position);
            // give them a new velocity - note: uses local min max set in inspector
            collectable.velocity = new Vector3(Random.Range(hitDropSpeedMin, hitDropSpeedMax), Random.Range(hitDropSpeedMin, hitDropSpeedMax));
            // make sure it's active
            fragment.SetActive(true);

            // update fragment lists
            collectedFragments.RemoveAt(i);
            wildFragments.Add(fragment);
        }

        //Checks if the player currently has enough fragments that would activate the gate
        if (collectedFragments.Count >= fragmentsRequired)
        {
            collectedEnough = true;
        }
    }

    //called from fragments when the player steps on them
    public void Collected(GameObject fragment)
    {
        // check if fragment exists in wildFragments
        if (wildFragments.Remove(fragment) == false)
        {
            Debug.Log("Critical Error, fragment collected was not in wildFragments list");
        }

        // add it to the collected list
        collectedFragments.Add(fragment);

        // set it as not active
        fragment.SetActive(false);

        // completedOnce makes the completion sound play only the first time the threshold is
        // reached.
        if (collectedFragments.Count >= fragmentsRequired && completedOnce)
        {
            sound.playCompletedSound();
            completedOnce = false;
        }
    }
}
