using UnityEngine;

public class Game : MonoBehaviour {

	// The race's outcome, kept for the result screen.
	public bool is_complete;
	public bool is_win;
	public int stars;

	public void Complete(bool win, int stars_count){
		is_complete=true;
		is_win=win;
		stars=stars_count;
	}
}
