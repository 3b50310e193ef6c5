/*
 * Plays queued clips one at a time by priority. Each frame, once the last started source is gone
 * or idle, it drops entries older than three seconds. It then plays the highest-priority entry
 * whose source still exists and discards entries with a missing source.
 */
using UnityEngine;
using System.Collections.Generic;

class QueueElement {
	public AudioSource player;
	public AudioClip clip;
	public int priority;
	public float expire;
}

class SoundQueue : MonoBehaviour {
	const float Timeout = 3;
	List<QueueElement> queue = new List<QueueElement>();
	AudioSource lastAudioSource;

	public void Add(SoundPool pool, AudioSource player, int priority){
		Add (pool.GetRandomSound (), player, priority);
	}

	public void Add(AudioClip clip, AudioSource player, int priority) {
		if (player == null) player = The.gameLogic.audio;
		queue.Add(new QueueElement() { player = player, priority = priority, clip = clip, expire = Timeout + Time.time });
	}

	// Update is called once per frame
	void Update () {
		if (lastAudioSource == null || !lastAudioSource.isPlaying) {
			queue.RemoveAll(x => x.expire < Time.time);
			
			// The ascending sort leaves the highest priority last, where it is taken first; for
			// example, priorities 1, 5, 3 play 5.
			queue.Sort((x, y) => x.priority - y.priority);
			while (queue.Count > 0) {
				var element = queue[queue.Count - 1];
				queue.RemoveAt(queue.Count - 1);
				if (element.player != null) {
					lastAudioSource = element.player;
					lastAudioSource.clip = element.clip;
					lastAudioSource.Play();
					break;
				}
			}
		}
	}
}
