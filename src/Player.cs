using UnityEngine;

public class Player : MonoBehaviour
{
    // Seconds of invulnerability left; fragments and hazards ignore the player until it runs out.
    public float invulnerable;

    [SerializeField] float speed = 10.0f;
    [SerializeField] float jumpSpeed = 10.0f;

    [SerializeField] float invulnerableTime = 2.0f;
    [SerializeField] float knockbackSpeed = 15.0f;
    [SerializeField] float knockbackTime = 0.3f;

    Rigidbody body;
    bool inputEnabled = true;

    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (invulnerable > 0)
        {
            invulnerable -= Time.deltaTime;
        }

        // Input waits while the player is being knocked back.
        if (!inputEnabled || invulnerable > invulnerableTime - knockbackTime)
        {
            return;
        }

        Vector3 velocity = body.velocity;
        velocity.x = Input.GetAxis("Horizontal") * speed;
        if (Input.GetButtonDown("Jump"))
        {
            velocity.y = jumpSpeed;
        }
        body.velocity = velocity;
    }

    public void ToggleInput(bool enable)
    {
        inputEnabled = enable;
        if (!enable)
        {
            body.velocity = Vector3.zero;
        }
    }

    // Sent by a hazard that hits the player.
    void Damaged(GameObject hazard)
    {
        invulnerable = invulnerableTime;
        Vector3 away = transform.position - hazard.transform.position;
        body.velocity = away * (knockbackSpeed / away.magnitude);
    }
}
