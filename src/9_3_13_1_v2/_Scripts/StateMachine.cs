/*
 * Runs the visual-search trials as a state machine polled from Update. State 1 spawns a trial's
 * stimuli, state 2 waits for a present/absent key and scores it, state 3 destroys the stimuli, and
 * state 4 waits for Next and advances trialNum. Each step first sets currentState to 0 so later
 * frames do not restart it, then sets the following state when done. Start builds condition arrays
 * indexed by condition and a shuffled sortOrder that maps trial number to condition. When trialNum
 * reaches totalTrials, the shared static counters are reset and the "StartOver" scene loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StateMachine : MonoBehaviour {

	public GameObject 	conjunction;
	public GameObject 	singleton;
	public GameObject 	target;
	
	[System.NonSerialized]
	public static int	numCorrect;
	
	private int 		currentState;
	private float 		currentTime;
	
	public UnityScript.Lang.Array distractorOrder = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array setSizeOrder = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array sortOrder = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array targetPresentOrder = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array rawData = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array rtData = new UnityScript.Lang.Array();
	
	[System.NonSerialized]
	public static int	totalTrials;
	
	[System.NonSerialized]
	public static int	trialNum;
	
	private float 		startTime;
	private int 		keyPressed;
	private string 		versionNum = "5";
    
	//--------------------------------------------------
	
	public virtual void Start() {
		var distractorTypes = new int[] {0, 1};
		var numStim = new int[] {4, 16, 64};
		var tgtPres = new int[] {0, 1};
		var numLoops = 8;
		
		// 2 × 3 × 2 × 8 = 96 trials.
		totalTrials = distractorTypes.Length * numStim.Length * tgtPres.Length * numLoops;
		
		var dCount = 0;
		// Each loop writes its values repeating in order, e.g. setSizeOrder becomes
		// 4,16,64,4,16,64,… Since 96 is a multiple of 2 and 3, the writes end exactly at the last
		// index.
		while (dCount < totalTrials) {
			for (var pCount = 0; pCount < distractorTypes.Length; pCount++) {
				distractorOrder[dCount + pCount] = distractorTypes[pCount];
			}
			dCount += distractorTypes.Length;
		}
		
		dCount = 0;
		while (dCount < totalTrials) {
			for (var pCount = 0; pCount < numStim.Length; pCount++) {
				setSizeOrder[dCount + pCount] = numStim[pCount];
			}
			dCount += numStim.Length;
		}
		
		dCount = 0;
		while (dCount < totalTrials) {
			for (var pCount = 0; pCount < tgtPres.Length; pCount++) {
				targetPresentOrder[dCount + pCount] = tgtPres[pCount];
			}
			dCount += tgtPres.Length;
		}
		
		// Mirrors the first half into the second: for i from 48 to 95, the value comes from index
		// 95−i, which flips parity. Before this step target presence equals the distractor type.
		// Afterwards it equals the type in the first half and is the opposite in the second, so
		// all 12 combinations occur 8 times each. Example: at i=50, the distractor is 0 and the
		// set size is 64 (50 mod 3 = 2); the target value comes from index 45, which gives 1.
		var halfwayPoint = targetPresentOrder.length/2;
		for (dCount = halfwayPoint; dCount < targetPresentOrder.length; dCount++) {
			targetPresentOrder[dCount] = targetPresentOrder[targetPresentOrder.length - dCount - 1];
		}
		
		// Initial Sort
		for (dCount = 0; dCount < totalTrials; dCount++) {
			// Starts as the identity 0..95 before shuffling. Results are later stored at the
			// condition index sortOrder[trialNum], not at the trial position.
			sortOrder[dCount] = dCount;
		}
		
		RandomizeArray(sortOrder);
		currentState = 1;
	}

	
	public virtual void Update() {
		// EndGame sets currentState to 0, so none of the states below starts on this frame.
		if (trialNum == totalTrials)
			EndGame();
		
		if (currentState == 1) 
			StartCoroutine(DisplayCondition(distractorOrder, sortOrder, trialNum, setSizeOrder, targetPresentOrder));
		
		if (currentState == 2) 
			StartCoroutine(GetResponse());
		
		if (currentState == 3) 
			CleanUp();
		
		if (currentState == 4) 
			StartCoroutine(NextTrial());
	}
	
	
	public virtual IEnumerator DisplayCondition(UnityScript.Lang.Array distractorOrder, UnityScript.Lang.Array sortOrder, int trialNum, UnityScript.Lang.Array setSizeOrder, UnityScript.Lang.Array targetPresentOrder) {
		GameObject item = null;
		GameObject newTarget = null;
		var currentSetSize = 0;
		var currentTgtState = 0;
		currentState = 0;
		
		GameObject currentItem = null;
		
		// Distractor type 0 selects the singleton prefab; type 1 selects the conjunction prefab.
		if ((int)distractorOrder[(int)sortOrder[trialNum]] == 0) {
			currentItem = singleton;
		}
		else {
			currentItem = conjunction;
		}
		
		currentSetSize = (int)setSizeOrder[(int)sortOrder[trialNum]];
		currentTgtState = (int)targetPresentOrder[(int)sortOrder[trialNum]];
		
		if (currentTgtState == 1) {
			// The target takes one slot of the set size, so the object count always equals the set
			// size, e.g. 16 becomes 1 target plus 15 distractors.
			currentSetSize--;
			
			newTarget = (GameObject)GameObject.Instantiate(target);
			newTarget.transform.position = new Vector3((Random.value*15), 0, (Random.value*15));
			// Every spawned object gets the "Respawn" tag, which is how CleanUp finds them.
			newTarget.tag = "Respawn";
			newTarget.name = "target";
		}
		
		for (var i = 0; i < currentSetSize; i++) {
			item = (GameObject)GameObject.Instantiate(currentItem);
			item.transform.position = new Vector3((Random.value*15), 0, (Random.value*15));
			item.tag = "Respawn";
			item.name = "npc" + i;
		}
		
		currentState = 2;
		// Reaction time is measured from this point, after spawning has finished.
		startTime = Time.time;
		
		yield break;
	}
	
	
	public virtual IEnumerator GetResponse() {
		currentState = 0;
		keyPressed = 0;
		var responseGiven = false;
		
		while (!responseGiven) {
		
			if (Input.GetButton("Present")) {
				keyPressed = 1;
				currentTime = (Time.time - startTime);
				// Rounds to milliseconds, e.g. 1.23456 becomes 1.235, then caps the value at 60 s.
				currentTime = Mathf.Round(currentTime*1000)/1000;
				if (currentTime > 60) {
					currentTime = 60;
				}
				rtData[(int)sortOrder[trialNum]] = currentTime;
				
				if ((int)targetPresentOrder[(int)sortOrder[trialNum]] == 1 && responseGiven == false) {
					// rawData stores 1 for a correct answer and 0 for a wrong one, at the
					// condition index. Only correct answers increment numCorrect.
					rawData[(int)sortOrder[trialNum]] = 1;
					responseGiven = true;
					numCorrect++;
				}
				else if ((int)targetPresentOrder[(int)sortOrder[trialNum]] == 0 && responseGiven == false) {
					rawData[(int)sortOrder[trialNum]] = 0;
					responseGiven = true;
				}
				yield return new WaitForSeconds(0.2f);
				// CleanUp is triggered only after the 0.2 s pause. Because responseGiven is now
				// true, the loop exits after this pass.
				currentState = 3;
			}
			
			if (Input.GetButton("Absent")) {
				keyPressed = 1;
				currentTime = (Time.time - startTime);
				currentTime = Mathf.Round(currentTime*1000)/1000;
				if (currentTime > 60) {
					currentTime = 60;
				}
				rtData[(int)sortOrder[trialNum]] = currentTime;
				
				if ((int)targetPresentOrder[(int)sortOrder[trialNum]] == 0 && responseGiven == false) {
					rawData[(int)sortOrder[trialNum]] = 1;
					responseGiven = true;
					numCorrect++;
				}
				else if ((int)targetPresentOrder[(int)sortOrder[trialNum]] == 1 && responseGiven == false) {
					rawData[(int)sortOrder[trialNum]] = 0;
					responseGiven = true;
				}	
				yield return new WaitForSeconds(0.2f);
				currentState = 3;
			}
			
			yield return null;
		}
	}
	
	
	public virtual void CleanUp() {
		currentState = 0;
		
		// Finds only objects tagged "Respawn", i.e. the stimuli spawned by DisplayCondition.
		GameObject[] npcsToClean = GameObject.FindGameObjectsWithTag("Respawn");	
		foreach (GameObject npc in npcsToClean) {
			Destroy(npc);	
		}
		currentState = 4;
	}
	
	
	public virtual IEnumerator NextTrial() {
		currentState = 0;
		keyPressed = 0;
		var trialAdvanced = false;
		
		while (keyPressed == 0) {
		
			// The trialAdvanced guard allows at most one increment per call. State 1 is set only
			// after the pause, and the next Update then spawns the new trial.
			if (Input.GetButton("Next") && trialAdvanced == false) {
				keyPressed = 1;
				trialNum++;
				trialAdvanced = true;
				yield return new WaitForSeconds(0.2f);
				currentState = 1;
			}
			
			yield return null;
		}
	}
	
	
	public virtual void EndGame() {
		Debug.Log("Ending Game");
		currentState = 0;
		trialNum = 0;
		numCorrect = 0;
		// Loads the retry scene whatever numCorrect was; the counters have already been zeroed.
		negativeFeedback();
	}
	
	
	public virtual void negativeFeedback() {
		Application.LoadLevel("StartOver");
	}
	
	// Based on Fisher-Yates (or Knuth) Shuffle
	public virtual void RandomizeArray(UnityScript.Lang.Array arr) {
		for (var i = arr.length - 1; i > 0; i--) {
			// Random.Range with integers excludes its maximum, so r lies in 0..i inclusive, which
			// makes every permutation equally likely.
			var r = Random.Range(0, i + 1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}
}
