/*
 * When the player first enters this trigger, it shows a text object and plays its fade-in. After
 * displayTime seconds it plays the fade-out.
 */
using UnityEngine;

public class TextTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject text;
    [SerializeField]
    private float displayTime;
    [SerializeField]
    private bool doOnce = true;
    /// <summary>
    /// Marks a pending fade-out. It is cleared once FadeOut fires, so the fade-out fires only once.
    /// </summary>
    private bool oneShot;
    private float timer;

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }

        if (oneShot)
        {
            text.GetComponent<Animator>().SetTrigger("FadeOut");
            oneShot = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // doOnce is cleared below, so any later entry does nothing.
        if (other.gameObject.tag == "Player" && doOnce)
        {
            text.SetActive(true);
            timer = displayTime;
            text.GetComponent<Animator>().SetTrigger("FadeIn");
            doOnce = false;
            oneShot = true;
        }
    }
}
