/*
 * Runs a tutorial as an ordered list of stages and pushes the current stage's active elements,
 * usable element, allowed replacement direction, description and success callback into the
 * tutorial manager. Run applies the stage at the stored index, and RunNextStage advances to the
 * next stage or ends the scenario. ResetCurrentStageIndex puts the index back to the first stage
 * before a new Run. SetEvent leaves at most one of the manager's three event slots holding the
 * current stage's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Runes.LevelSelection;

public class Scenario
{
	public int SceneNumber;
	public Action OnRunScenarioEvent = delegate() { };

	public List<TutorialStage> scenationStages = new List<TutorialStage>();

	public TutorialManager tutorialManager;

	public void Run()
	{
		OnRunScenarioEvent();

		tutorialManager.LockMatrix();
		tutorialManager.UnlockActiveElements(scenationStages[currentStageIndex].activeElements.ToArray());
		tutorialManager.TutorialAllowedReplacementDirection = scenationStages[currentStageIndex].allowedReplacementDirection;
		tutorialManager.TutorialActiveElements = scenationStages[currentStageIndex].activeElements;
		tutorialManager.TutorialUsableElement = scenationStages[currentStageIndex].usableElement;
		tutorialManager.SetDescription(scenationStages[currentStageIndex].description); 

		SetEvent();

		tutorialManager.isUILocked = true; 
	}

	public void RunNextStage()
	{
		// With 3 stages at index 2, 2 + 1 >= 3, so the scenario stops without indexing past the
		// list, and the index stays at 2.
		if (currentStageIndex + 1 >= scenationStages.Count) { // end scenario
			tutorialManager.StopScenario();
		} else {
			currentStageIndex++;
			tutorialManager.LockMatrix(); 
			// Clearing the usable element first means a stage with no active elements leaves
			// nothing usable, while the previous direction and active list stay set.
			tutorialManager.TutorialUsableElement = new Vector2(-1, -1);
			if (scenationStages [currentStageIndex].activeElements.Count > 0) {
				tutorialManager.UnlockActiveElements (scenationStages [currentStageIndex].activeElements.ToArray ());
				tutorialManager.UnlockElementAsUsable (scenationStages [currentStageIndex].usableElement, scenationStages [currentStageIndex].allowedReplacementDirection); 
				tutorialManager.TutorialAllowedReplacementDirection = scenationStages [currentStageIndex].allowedReplacementDirection;  
				tutorialManager.TutorialActiveElements = scenationStages [currentStageIndex].activeElements;
				tutorialManager.TutorialUsableElement = scenationStages [currentStageIndex].usableElement;
			}

			tutorialManager.SetDescription(scenationStages[currentStageIndex].description);

			SetEvent(); 
		} 
	}
	/// <summary>
	/// This index selects the stage whose settings Run, RunNextStage and SetEvent apply; only
	/// ResetCurrentStageIndex sets it back to 0.
	/// </summary>
	private int currentStageIndex = 0;

	public void ResetCurrentStageIndex()
	{
		currentStageIndex = 0;
	}

	void SetEvent()
	{
		// All slots are cleared first so a callback from an earlier stage of another type cannot
		// still fire; a none stage leaves all three null.
		tutorialManager.replaceEvent = null;
		tutorialManager.selectEvent =  null;
		tutorialManager.activateRuneEvent = null;

		switch (scenationStages [currentStageIndex].stageType) {
		case TutorialStage.StageType.Replace:
			tutorialManager.replaceEvent = scenationStages [currentStageIndex].successEvent;
			break;
		case TutorialStage.StageType.none:
			tutorialManager.replaceEvent = null;
			break;
		case TutorialStage.StageType.Select:
			tutorialManager.selectEvent = scenationStages [currentStageIndex].successEvent;
			break;
		case TutorialStage.StageType.ActivateRune:
			tutorialManager.activateRuneEvent = scenationStages [currentStageIndex].successEvent;
			break;
		default:
			break;
		}  
	}
}
