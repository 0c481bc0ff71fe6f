/*
 * Plays the opening or ending clip once on this object's audio source; TimeLeft sends EndingTheme
 * by message.
 */
using UnityEngine;

[System.Serializable]
public class Sounds : MonoBehaviour {
	
	public AudioClip openingSequence;
	public AudioClip endingSequence;
	
	public void BeginOpening () {
		audio.PlayOneShot(openingSequence);
	}
	
	public void EndingTheme () {
		audio.PlayOneShot(endingSequence);
	}
}
