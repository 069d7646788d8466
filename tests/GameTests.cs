/*
 * These tests play the levels by setting Input.held, GUI.click, GUI.focus and GUI.typed directly
 * and stepping Engine.Frame, then check the scene, the drawn GUI lines and StateMachine's arrays.
 * Which button is right for a trial is read through sortOrder, which picks the slot in the
 * condition arrays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game played through the start's levels and the stand-in's frame loop stepped 0.02 s at a time.
// StateMachine's static fields are shared, so the tests of this one class run one after another.
public class GameTests {

	/// <summary>
	/// Run(0.04f) gives two frames, at t 0 and 0.02.
	/// </summary>
	static void Run(float seconds) {
		for (var t = 0f; t < seconds; t += 0.02f)
			Engine.Frame(0.02f);
	}

	static void Load(string level) {
		Program.BuildLevels();
		// These counters are static, so each test starts from trial zero and no correct answers,
		// whatever ran before.
		StateMachine.trialNum = 0;
		StateMachine.numCorrect = 0;
		Application.LoadLevel(level);
		// The first frame builds the pending level at its end, and the second runs its Start and
		// draws its GUI.
		Run(0.04f);
	}

	static void Press(string button) {
		Input.held.Add(button);
		Run(0.3f);
		Input.held.Remove(button);
		Run(0.1f);
	}

	static void Click(string caption) {
		// The click counts only in the first frame, since Frame clears it after OnGUI; a level it
		// loads is built at that frame's end and drawn in the second.
		GUI.click = caption;
		Run(0.04f);
	}

	static StateMachine Machine() {
		return (StateMachine)Engine.scene[0].GetComponent(typeof(StateMachine));
	}

	static int Trial(StateMachine machine) {
		return (int)machine.sortOrder[StateMachine.trialNum];
	}

	static string RightButton(StateMachine machine) {
		return (int)machine.targetPresentOrder[Trial(machine)] == 1 ? "Present" : "Absent";
	}

	[Fact]
	public void StartMenuLoadsTheGameOnlyWithBothNames() {
		StartMenuGUI.firstName = StartMenuGUI.lastName = string.Empty;
		Load("StartMenu");
		// Focus 0 types Ann into the first field, so Play with the second field still empty keeps
		// the menu.
		GUI.focus = 0;
		GUI.typed = "Ann";
		Run(0.04f);
		Click("Play");
		Assert.Equal("StartMenu", Engine.scene[0].name);
		GUI.focus = 1;
		GUI.typed = "Lee";
		Run(0.04f);
		Assert.Contains("Field: Lee", GUI.drawn);
		Click("Play");
		Assert.Equal("VisualSearch", Engine.scene[0].name);
	}

	[Fact]
	public void TrialsCoverEachConditionEightTimes() {
		Load("VisualSearch");
		var machine = Machine();
		Assert.Equal(96, StateMachine.totalTrials);
		// The 96 trials grouped by distractor, set size and presence give 12 conditions of 8 each,
		// and sortOrder must be a permutation of 0 to 95.
		var conditions = Enumerable.Range(0, 96).GroupBy(i => (machine.distractorOrder[i], machine.setSizeOrder[i], machine.targetPresentOrder[i]));
		Assert.Equal(12, conditions.Count());
		Assert.All(conditions, c => Assert.Equal(8, c.Count()));
		Assert.Equal(Enumerable.Range(0, 96), Enumerable.Range(0, 96).Select(i => (int)machine.sortOrder[i]).OrderBy(i => i));
	}

	static void AssertFigures(StateMachine machine) {
		var trial = Trial(machine);
		var figures = GameObject.FindGameObjectsWithTag("Respawn");
		Assert.Equal((int)machine.setSizeOrder[trial], figures.Length);
		Assert.Equal((int)machine.targetPresentOrder[trial] == 1, figures.Any(f => f.name == "target"));
	}

	[Fact]
	public void TrialShowsFiguresAndRecordsTheAnswer() {
		Load("VisualSearch");
		var machine = Machine();
		var trial = Trial(machine);
		AssertFigures(machine);
		// This 0.5 s wait before answering is why the recorded time is expected between 0.5 and
		// 0.56 s.
		Run(0.5f);
		Press(RightButton(machine));
		Assert.Equal(1, (int)machine.rawData[trial]);
		Assert.Equal(1, StateMachine.numCorrect);
		Assert.InRange((float)machine.rtData[trial], 0.5f, 0.56f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Respawn"));
		Press("Next");
		trial = Trial(machine);
		AssertFigures(machine);
		// After 61 s with no answer, the recorded time is expected to be 60, and the wrong answer
		// scores 0.
		Run(61f);
		Press(RightButton(machine) == "Present" ? "Absent" : "Present");
		Assert.Equal(0, (int)machine.rawData[trial]);
		Assert.Equal(1, StateMachine.numCorrect);
		Assert.Equal(60f, (float)machine.rtData[trial]);
	}

	[Fact]
	public void HudFollowsTheRun() {
		Load("VisualSearch");
		Assert.Contains("Trial =1/96", GUI.drawn);
		Assert.Contains("Correct =0", GUI.drawn);
		Press(RightButton(Machine()));
		Assert.Contains("Correct =1", GUI.drawn);
		Press("Next");
		Assert.Contains("Trial =2/96", GUI.drawn);
	}

	[Fact]
	public void LastTrialLeadsToStartOverAndRepeatStartsAgain() {
		Load("VisualSearch");
		for (var i = 0; i < 96; i++) {
			Press(RightButton(Machine()));
			Press("Next");
		}
		Assert.Equal("StartOver", Engine.scene[0].name);
		Click("Repeat");
		Assert.Equal("VisualSearch", Engine.scene[0].name);
		Assert.Contains("Trial =1/96", GUI.drawn);
		Assert.Contains("Correct =0", GUI.drawn);
	}

	[Fact]
	public void WalkerWalksAndIsGoneFarAway() {
		Load("VisualSearch");
		Run(0.02f);
		var walkers = GameObject.FindGameObjectsWithTag("Respawn");
		Assert.True(walkers.Select(w => w.transform.forward.x).Distinct().Count() > 1);
		var walker = walkers[0].transform;
		var start = walker.position;
		Run(0.02f);
		// One 0.02 s frame moves a walker 0.02 along a level forward vector of length one.
		Assert.Equal(0.02f, Vector3.Distance(start, walker.position), 4);
		Assert.Equal(1f, Vector3.Distance(Vector3.zero, walker.forward), 4);
		Assert.Equal(0f, walker.forward.y, 4);
		// After two frames, a walker 30.5 from the origin is gone and one at 29 stays.
		walker.position = new Vector3(30.5f, 0, 0);
		walkers[1].transform.position = new Vector3(0, 0, 29f);
		Run(0.04f);
		Assert.DoesNotContain(walkers[0], Engine.scene);
		Assert.Contains(walkers[1], Engine.scene);
	}
}
