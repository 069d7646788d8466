/*
 * Draws the retry screen: a full-screen backdrop, a warning against guessing with the 50%
 * requirement, and a Repeat button that reloads "VisualSearch". It does not read the score itself.
 */
using UnityEngine;

[System.Serializable]
public class StartOverGUI : MonoBehaviour {

	public Texture2D 	backdrop;
	public GUISkin	    gSkin;
	
	//--------------------------------------------------

	public virtual void OnGUI() {
		if (gSkin != null) {
			GUI.skin = gSkin;
		}
		else {
			Debug.Log("StartOverGUI: GUI Skin object missing!");
		}
		
		var backdropStyle = new GUIStyle();
		backdropStyle.normal.background = backdrop;
		GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, backdropStyle);
	
		var welcome1 = "Please Do Not Guess!";
		GUI.TextArea(new Rect(Screen.width/4,Screen.height/16,Screen.width/2,Screen.height/4), welcome1);
		
		var welcome2 = "You must perform better than 50% correct to receive credit.";
		GUI.Label(new Rect(Screen.width/4,Screen.height/16 + Screen.height/8 ,Screen.width/2,Screen.height/2), welcome2);
		
		var welcome3 = "Please press the <Repeat> button to start over.";
		GUI.Label(new Rect(Screen.width/4,Screen.height/16 + Screen.height/4 ,Screen.width/2,Screen.height/2), welcome3);
		
		// The button is centred horizontally (140 wide, offset 70) and sits a quarter of the
		// screen height above the bottom edge.
		if(GUI.Button(new Rect(Screen.width/2-70, Screen.height-Screen.height/4, 140, 70), "Repeat"))
			Application.LoadLevel("VisualSearch");
	}
}
