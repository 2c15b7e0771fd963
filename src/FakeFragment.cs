using UnityEngine;

public class FakeFragment : MonoBehaviour
{
    float launchdelay = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Each fake fragment waits a random 0–5 s before moving, so they leave at different times.
        launchdelay = Random.Range(0f, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        launchdelay -= Time.deltaTime;
        if (launchdelay <= 0)

        {
            // After the delay, it moves 50 units per second along its local x axis, indefinitely.
            gameObject.transform.Translate(new Vector3(50f * Time.deltaTime, 0));
        }
        
    }
}
