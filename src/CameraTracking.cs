/*
 * Eases this object toward the Player's x and y each LateUpdate with Vector3.SmoothDamp while
 * keeping its own z. It switches to a shorter smoothing time whenever the player's Rigidbody moves
 * faster than playerVelocityThreshold, so a fast player is not left far behind.
 */
using UnityEngine;

public class CameraTracking : MonoBehaviour
{
    [SerializeField] float smoothTime = 0.3f;

    [SerializeField] float emergencySmoothTime = 0.1f;
    [SerializeField] float playerVelocityThreshold = 20.0f;

    private GameObject player;
    private Rigidbody playerBody;

    Vector3 velocity = Vector3.zero;

    Transform target;

    float smoothing;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
        playerBody = player.GetComponent<Rigidbody>();
        target = player.transform;

        smoothing = smoothTime;
        
    }

    void LateUpdate()
    {
        if (player != null)
        {
            // With the defaults, speeds above 20 drop the damping time from 0.3 to 0.1 seconds, so
            // the camera closes the gap about three times faster.
            if (playerBody.velocity.magnitude > playerVelocityThreshold)
            {
                smoothing = emergencySmoothTime;
            }
            else
            {
                smoothing = smoothTime;
            }

            // TransformPoint maps the local point (0, 0, own z) through the player's transform.
            // The z is then overwritten with this object's z, so only x and y follow.
            Vector3 goal = target.TransformPoint(new Vector3(0, 0, transform.position.z));
            goal.z = transform.position.z;

            transform.position = Vector3.SmoothDamp(transform.position, goal, ref velocity, smoothing);
        }
    }
}
