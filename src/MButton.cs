/*
 * Passes a mouse press and release on this object to onDown and onClick, when set.
 */
using UnityEngine;

public class MButton : MonoBehaviour {

	public delegate void ButtonEvent(MButton btn);

	public ButtonEvent onDown;
	public ButtonEvent onClick;

	void OnMouseDown () {
		if(onDown!=null)onDown(this);
	}

	void OnMouseUp () {
		if(onClick!=null)onClick(this);
	}
}
