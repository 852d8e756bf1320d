using UnityEngine;

public class MExit : MonoBehaviour {

	public MButton accessBtn;
	public MButton cancelBtn;
	public MLabel text;
	public GameObject back;


	// Use this for initialization
	void Start () {
		text.text = "Are you sure?";

		// Sets the exit flag before showing the ad; confirming never hides the dialog.
		accessBtn.onClick = delegate(MButton a) { AdsManager.Instance.exitAds = true; AdsManager.Instance.ShowInterestial();};
		cancelBtn.onClick = delegate(MButton a) { gameObject.SetActive(false);};
		// Half alpha dims the screen behind the dialog.
		back.GetComponent<MSprite>().alpha = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
