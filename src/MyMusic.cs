/*
 * Swaps the music source's clip for the named resource and plays it.
 */
using UnityEngine;

public class MyMusic : MonoBehaviour {

	public void Reload(string clip_name){
		audio.clip=Resources.Load<AudioClip>(clip_name);
		audio.Play();
	}
}
