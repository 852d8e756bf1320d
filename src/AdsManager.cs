// No ad network is linked in: an interstitial closes as soon as it is shown.
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance;

	// Set when the ad is shown on the way out, so the program quits once it closes.
	public bool exitAds;

	void Start () {
		Instance=this;
	}

	public void ShowInterestial(){
		OnInterestialClosed();
	}

	void OnInterestialClosed(){
		if(exitAds){
			Application.Quit();
		}
	}
}
