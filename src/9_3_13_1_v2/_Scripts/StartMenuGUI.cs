/*
 * Draws the start screen on every GUI pass, with a full-screen backdrop, the task instructions,
 * two name fields and a Play button. The names are kept in static fields so they persist when the
 * scene changes. Play loads the "VisualSearch" scene only when both names are non-empty; otherwise
 * the click does nothing.
 */
using UnityEngine;

[System.Serializable]
public class StartMenuGUI : MonoBehaviour {

	public Texture2D 	backdrop;
	public GUISkin	    gSkin;
	
	private bool isLoading = false;
	
	[System.NonSerialized]
	public static string firstName = string.Empty;
	
	[System.NonSerialized]
	public static string lastName = string.Empty;
	
	//--------------------------------------------------

	public virtual void OnGUI() {
		if (gSkin != null) {
			GUI.skin = gSkin;
		}
		else {
			Debug.Log("StartMenuGUI: GUI Skin object missing!");
		}
	
		var backdropStyle = new GUIStyle();
		backdropStyle.normal.background = backdrop;
		// A label with empty text stretches the backdrop texture, used as its style background,
		// over the whole screen.
		GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, backdropStyle);
		
		var welcome1 = "Find the girl with the green pants as quickly as you can!";
		GUI.TextArea(new Rect(Screen.width/4,Screen.height/16,Screen.width/2,Screen.height/4), welcome1);
		
		var welcome2 = "Press </> if you see her";
		GUI.Label(new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.height/4), welcome2);
		
		var welcome3 = "Press <Z> if you do not";
		GUI.Label(new Rect(Screen.width/4,Screen.height/4+50,Screen.width/2,Screen.height/4), welcome3);
		
		var welcome4 = "<Space bar> for the next trial";
		GUI.Label(new Rect(Screen.width/4,Screen.height/4+100,Screen.width/2,Screen.height/4), welcome4);
		
		// Immediate-mode GUI returns the edited text, so each field must be reassigned every call
		// or the typing is lost. Input is capped at 20 characters.
		firstName = GUI.TextField(new Rect(Screen.width/2 - 225, Screen.height/2 + 50, 200, 50), firstName, 20);
		lastName = GUI.TextField(new Rect(Screen.width/2 + 25, Screen.height/2 + 50, 200, 50), lastName, 20);
		
		var welcome0 = "Please enter your your first and last name";
		GUI.Label(new Rect(Screen.width/2-400, Screen.height/2 + 90, 800, 50), welcome0);
		
		if(GUI.Button(new Rect(Screen.width/2-70, Screen.height/2 + 160, 140, 70), "Play")) {
			if (firstName != string.Empty && lastName != string.Empty) {
				isLoading = true;
				Application.LoadLevel("VisualSearch");
			}
		}
			
	}
}
