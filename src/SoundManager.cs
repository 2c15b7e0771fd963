/*
 * Plays a level's music on one looping source, and the collect, hurt and completed clips as
 * one-shots on a second source, so effects leave the music clip in place.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource effectsSource;

    // Indexed by level number.
    [SerializeField] AudioClip[] levelMusic;

    [SerializeField] AudioClip collectSound;
    [SerializeField] AudioClip hurtSound;
    [SerializeField] AudioClip completedSound;

    public void playMusicOnLoop(int level)
    {
        // Indexed by the number passed, so level 1 picks the second clip.
        musicSource.clip = levelMusic[level];
        musicSource.loop = true;
        musicSource.Play();
    }

    public void playCollectSound()
    {
        effectsSource.PlayOneShot(collectSound);
    }

    public void playHurtSound()
    {
        effectsSource.PlayOneShot(hurtSound);
    }

    public void playCompletedSound()
    {
        effectsSource.PlayOneShot(completedSound);
    }
}
