/*
 * Plain data record of matched Symbol objects, a figure score and a delay flag.
 */
using UnityEngine;

public class MatchInfo {

	public Symbol[] matchList;
	public int figureScores;
	public bool matchWithDelay;
}
