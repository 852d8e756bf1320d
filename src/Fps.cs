/*
 * Shows the frame rate in a GUIText, averaged over half-second windows, and keeps a single
 * instance alive across scene loads.
 */
using UnityEngine;

public class Fps : MonoBehaviour {

	private float t1;
	private int frames_count;
	
	private float interval=0.5f;

	void Start () {
		//only one instance
		if(FindObjectsOfType<Fps>().Length>1){
			Destroy(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void Update () {
		frames_count++;
		
		t1+=Time.deltaTime;
		
		if(t1>interval){
			// Average over the window: 31 frames in 0.52 s shows FPS=59.
			GetComponent<GUIText>().text="FPS="+((int)(frames_count/t1));
			t1=0;
			frames_count=0;
		}
	}
}
