/*
 * Holds the 2D positions that make up a special figure.
 */
using UnityEngine;

public class SpecialMatchFigure {

	public Vector2[] figurePositions;
}
