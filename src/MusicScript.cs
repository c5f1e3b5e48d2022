/*
 * Plays background music on this object's AudioSource: Start loads the desertBrawl clip and
 * MusicStartup plays it after a 2 s delay. DesertBrawl and HigherOctane swap the clip and restart
 * playback. On a win, GameController pauses the music with PlayerHasWon and resumes it 4.5 s later
 * with PlayerWinFinished; UnPause carries on from where the track stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicScript : MonoBehaviour
{
    private AudioSource musicSource;

    public AudioClip desertBrawl;
    public AudioClip higherOctane;

    /// <summary>
    /// Seconds between Start and the first note.
    /// </summary>
    private float musicStartupTime = 2f;

    void Start()
    {
        musicSource = GetComponent<AudioSource>();
        musicSource.clip = desertBrawl;
        StartCoroutine(MusicStartup());
    }


    public void DesertBrawl()
    {
        musicSource.clip = desertBrawl;
        musicSource.Play();
    }


    public void HigherOctane()
    {
        musicSource.clip = higherOctane;
        musicSource.Play();
    }


    public IEnumerator MusicStartup()
    {
        Debug.Log("Music Starting");
        yield return new WaitForSeconds(musicStartupTime);
        musicSource.Play();
        Debug.Log("Music Started");
        yield return null;
    }


    public IEnumerator PlayerHasWon()
    {
        musicSource.Pause();
        yield return null;
    }


    public IEnumerator PlayerWinFinished()
    {
        yield return new WaitForSeconds(4.5f);
        musicSource.UnPause();
        yield return null;
    }
}
