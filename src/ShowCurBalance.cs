/*
 * Shows the saved "Balance" as dollar text, raised to at least -1000, with gradient 7 when
 * negative and 3 otherwise. It is refreshed every second, F12 deletes all saved preferences, and
 * keypad plus or minus changes the balance by 1000.
 */
using UnityEngine;

public class ShowCurBalance : MonoBehaviour {

	private float t1;
	private float interval=1;

	void Start () {
		if(PlayerPrefs.GetInt("Balance")<-1000){
			PlayerPrefs.SetInt("Balance",-1000);
		}

		GetComponent<tk2dTextMesh>().text="$"+PlayerPrefs.GetInt("Balance");

		if(PlayerPrefs.GetInt("Balance")<0){
			GetComponent<tk2dTextMesh>().textureGradient=7;
		}else{
			GetComponent<tk2dTextMesh>().textureGradient=3;
		}
	}

	void Update(){
		t1+=Time.deltaTime;
		
		int dif=0;

		if(t1>interval){
			// Running Start again reapplies the clamp and redraws the text.
			Start();
			t1=0;
		}
		
		if(Input.GetKeyDown(KeyCode.F12)){
			PlayerPrefs.DeleteAll();
		}
		if(Input.GetKeyDown(KeyCode.KeypadPlus)){
			dif=1000;
		}
		if(Input.GetKeyDown(KeyCode.KeypadMinus)){
			dif=-1000;
		}
		
		
		if(dif!=0){
			PlayerPrefs.SetInt("Balance",PlayerPrefs.GetInt("Balance")+dif);
			Start();
		}
		
	}
	
}
