/*
 * Plain data record of string paths, forbidden overlay figure IDs, a level value and scores.
 */
using UnityEngine;

public class MatchFigure{

	public string[] figurePath;
	public int[] forbidOverlayToFigureIDs;
	
	public int raplaceToLevel;
	public int scores;
}
