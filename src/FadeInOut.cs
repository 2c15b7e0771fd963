/*
 * Fades a text and a speech bubble in and out by setting their alpha from countdown timers in
 * Update. ShowForTime, FadeIn and FadeOut only set timers. The automatic fade-out triggers once,
 * the first time Update finds awakeTime at zero or below. Because awakeTime starts at 0, that can
 * already happen on the first frame unless ShowForTime was called earlier.
 */
using UnityEngine;
using TMPro;

public class FadeInOut : MonoBehaviour
{
    [SerializeField] TextMeshPro text;
    [SerializeField] SpriteRenderer bubble;
    [SerializeField] float fadeTime = 1.5f;
    [SerializeField] float fadeSpeed = 2.0f;
    float awakeTime;
    bool disableOneShot = false;
    float fadeInTimer = 0;
    float fadeOutTimer = 0;
    bool fadeOutOneShot = true;

    //Call to get the quote to fade in, wait for <time> seconds, then fade out
    public void ShowForTime(float time)
    {
        // The hold runs alongside the fade-in. ShowForTime(5) with fadeTime 1.5 fades in until 1.5
        // s, stays fully visible until 3.5 s, then fades out by 5 s.
        awakeTime = time - fadeTime;
        fadeInTimer = fadeTime;
    }

    public void FadeIn()
    {
        fadeInTimer = fadeTime;
    }

    public void FadeOut()
    {
        fadeOutTimer = fadeTime;
        disableOneShot = true;
    }


    void Update()
    {
        if (fadeInTimer > 0)
        {
            if (text != null)
            {
                // Alpha rises from 0 to 1 as fadeInTimer falls from fadeTime to 0, and the colour
                // is forced to white.
                text.color = new Color(1, 1, 1, 1 - fadeInTimer / fadeTime);
            }

            if (bubble != null)
            {
                bubble.color = new Color(1, 1, 1, 1 - fadeInTimer / fadeTime);
            }

            fadeInTimer -= Time.deltaTime;
        }

        if (awakeTime > 0)
        {
            awakeTime -= Time.deltaTime;
        }
        else if (awakeTime <= 0 && fadeOutOneShot == true)
        {
            fadeOutTimer = fadeTime;
            fadeOutOneShot = false;
        }

        if (fadeOutTimer > 0)
        {
            if (text != null)
            {
                // Alpha falls from 1 to 0 as fadeOutTimer runs down.
                text.color = new Color(1, 1, 1, fadeOutTimer / fadeTime);
            }

            if (bubble != null)
            {
                bubble.color = new Color(1, 1, 1, fadeOutTimer / fadeTime);
            }

            fadeOutTimer -= Time.deltaTime;
        }
        else if (fadeOutTimer <= 0 && disableOneShot == true)
        {
            disableOneShot = false;
            gameObject.SetActive(false);
        }

    }
}
