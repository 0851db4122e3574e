/*
 * A data holder for one tutorial step, with grid positions, an allowed swap direction, text, a
 * stage kind and a success callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialStage{
	public List<Vector2> activeElements = new List<Vector2>();
	public Vector2 usableElement;
	public Vector2 allowedReplacementDirection;
	public string description;
	public System.Action successEvent;

	public enum StageType{
		none,
		Replace,
		Select,
		ActivateRune
	}

	public StageType stageType;
}
