// Stand-in for 2D Toolkit's tk2dTextMesh (a paid add-on): keeps the text and gradient it is given;
// nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text="";
	public int textureGradient;
}
