using UnityEngine;

/// <summary>
/// Marks the music's AudioSource, which pausing and game over leave playing, and plays it looping.
/// </summary>
public class Soundtracks : MonoBehaviour
{
    void Start()
    {
        AudioSource music = GetComponent<AudioSource>();
        music.loop = true;
        music.Play();
    }
}
