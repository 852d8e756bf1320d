using UnityEngine;

public class MSound : MonoBehaviour {

	// The sound effects volume.
	public static float volume=1;
}
