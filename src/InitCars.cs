using UnityEngine;

public class InitCars : MonoBehaviour {

	public static bool is_start;

	// Seconds from the scene's start to the race's start.
	public float start_delay=3;

	void Start () {
		is_start=false;
	}

	void Update () {
		start_delay-=Time.deltaTime;

		if(start_delay<=0){
			is_start=true;
		}
	}
}
