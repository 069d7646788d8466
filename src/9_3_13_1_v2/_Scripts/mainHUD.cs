/*
 * Draws the in-trial heads-up display: the trial counter and correct count, read from
 * StateMachine's static fields every GUI pass, plus a reminder of the response keys along the
 * bottom of the screen.
 */
using UnityEngine;

[System.Serializable]
public class mainHUD : MonoBehaviour {

	//skin used for the buttons
	public GUISkin	    hudSkin;
	
	//-------------------------------------------------
	
	public virtual void OnGUI() {
		if (hudSkin != null) {
			GUI.skin = hudSkin;
		}
		else {
			Debug.Log("hudGUI: GUI Skin object missing!");
		}
		
		// trialNum is zero-based, so the first trial displays as "Trial =1/96".
		var trialCount = StateMachine.trialNum+1;
		var totalTrials = StateMachine.totalTrials;
		var correctCnt = StateMachine.numCorrect;
	
		var printTrial = "Trial ="+trialCount+"/"+totalTrials;
		GUI.Label(new Rect(20, 20, Screen.width/4, 50), printTrial);
	
		var printCorrect = "Correct =" + correctCnt;
		GUI.Label(new Rect(20, 40, Screen.width/4, 50), printCorrect);
		
		var printInstructions = "Target Present: </>     Target Absent: <Z>     Next Trial: <Space>";
		GUI.Label(new Rect(Screen.width/2-340,Screen.height-40,680,40), printInstructions);
	
	}
}
