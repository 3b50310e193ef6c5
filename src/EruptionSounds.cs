/*
 * Plays a randomly chosen clip from the list once after initialDelay seconds, then again every
 * period seconds for as long as the object and its coroutine live.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EruptionSounds : MonoBehaviour
{
    public List<AudioClip> clips;
    public float initialDelay = 1.5f;
    public float period = 0.5f;

    void Start() 
    {
        StartCoroutine(StartSoundCoroutine());
    }

    IEnumerator StartSoundCoroutine()
    {
        yield return new WaitForSeconds(initialDelay);
        while (true) {
            audio.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Count)]);
            yield return new WaitForSeconds(period);
        }
    }
}
