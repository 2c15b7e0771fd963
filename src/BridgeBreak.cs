/*
 * Adds up how long an object named "Player" stays inside this trigger and, once the total passes
 * breakTime, marks the bridge broken and deactivates the bridge object.
 */
using UnityEngine;

public class BridgeBreak : MonoBehaviour
{
    public float contactTime;
    public float breakTime = 5;
    public float timeOfBreak;
    public bool bridgeBroken;
   
    // Start is called before the first frame update
    void Start()
    {
        timeOfBreak = 2;
        contactTime = 0;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (bridgeBroken) 
        {
            Debug.Log("update works");
        }
        
    }

    private void OnTriggerStay(Collider other)
    {
       
        if (other.gameObject.name == "Player")
        {
           
            contactTime += Time.deltaTime;
            // Nothing resets contactTime after Start, so separate visits add together; with
            // breakTime 5 the bridge breaks just after 5 seconds of total contact.
            if (contactTime > breakTime)
            {
                bridgeBroken = true;
                gameObject.SetActive(false);


            }
        }
    }
}
