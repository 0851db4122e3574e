/*
 * Defines the match shapes as data, rebuilding new objects on every property read, so each caller
 * gets its own instances. Regular figures are step paths of direction words, each with the level
 * to replace matched cells with, a score taken from GameRules, and the ids of figures they may not
 * overlay. Special figures are sets of cell offsets around a centre at (0,0). FieldManager passes
 * figures to Field.InitMatchFigures when a board is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureKeeper {

	public static MatchFigure[] figures{
		get{
			return getFigures ();
		}
	}

	public static SpecialMatchFigure[] specialFigures{
		get{
			return getSpecialFigures();
		}
	}

	/// <summary>
	/// A fresh single-cell figure with path "none", no forbidden overlays and replacement level 1;
	/// its scores are left at their default.
	/// </summary>
	public static MatchFigure singleMatch{
		get{
			return new MatchFigure(){
				figurePath = new string[]{"none"}, 
				forbidOverlayToFigureIDs = new int[0], 
				raplaceToLevel = 1
			};
		}
	}

	/// <summary>
	/// The array order is four five-step corner paths, then horizontal paths of 5, 4 and 3 steps,
	/// then vertical paths of 5, 4 and 3 steps.
	/// </summary>
	protected static MatchFigure[] getFigures(){
		var figures = new List<MatchFigure> ();
		var item = new MatchFigure ();

		//build to corner
		//x = current position.
		//	 x
		//	 	 x
		//		 x
		item.figurePath = new string[]{"down", "down", "down", "right", "right"};
		// All four corner figures forbid overlay ids 1 and 2, replace to level 2 and score
		// match5CornerCost.
		item.forbidOverlayToFigureIDs = new int[]{1,2};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match5CornerCost;
		figures.Add (item);

		item = new MatchFigure();
		//x = current position.
		//	   x
		//	 x
		//	 x
		item.figurePath = new string[]{"down", "down", "down", "left", "left"};
		item.forbidOverlayToFigureIDs = new int[]{1,2};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match5CornerCost;
		figures.Add (item);

		item = new MatchFigure();
		///   x x x
		///   x
		///   x
		item.figurePath = new string[]{"right", "right", "right", "down", "down"};
		item.forbidOverlayToFigureIDs = new int[]{1,2};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match5CornerCost;
		figures.Add (item);

		item = new MatchFigure();
		//x = current position.
		//	   x x x
		//	         x
		//	         x
		item.figurePath = new string[]{"left", "left", "left", "down", "down"};
		item.forbidOverlayToFigureIDs = new int[]{1,2};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match5CornerCost;
		figures.Add (item);

		///////


		item = new MatchFigure();
		item.figurePath = new string[]{"right", "right", "right", "right", "right"};
		item.raplaceToLevel = 3;
		item.scores = GameRules.match5Cost;

		// Horizontal figures forbid only id 1; the five-step one replaces to level 3, the
		// four-step one to level 2 and the three-step one to level 1.
		item.forbidOverlayToFigureIDs = new int[]{1};
		figures.Add (item);

		item = new MatchFigure();
		item.figurePath = new string[]{"right", "right", "right", "right"};
		item.forbidOverlayToFigureIDs = new int[]{1};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match4Cost;
		figures.Add (item);

		item = new MatchFigure();

		item.figurePath = new string[]{"right", "right", "right"};
		item.forbidOverlayToFigureIDs = new int[]{1};
		item.raplaceToLevel = 1;
		item.scores = GameRules.match3Cost;
		figures.Add (item);
		
		item = new MatchFigure();
		item.figurePath = new string[]{"down", "down", "down", "down", "down"};
		// Vertical figures mirror the horizontal ones, forbidding only id 2 and using the same
		// levels and scores by path length.
		item.forbidOverlayToFigureIDs = new int[]{2};
		item.raplaceToLevel = 3;
		item.scores = GameRules.match5Cost;
		figures.Add (item);
		
		item = new MatchFigure();

		item.figurePath = new string[]{"down", "down", "down", "down"};
		item.forbidOverlayToFigureIDs = new int[]{2};
		item.raplaceToLevel = 2;
		item.scores = GameRules.match4Cost;
		figures.Add (item);
		
		item = new MatchFigure();
		
		item.figurePath = new string[]{"down", "down", "down"};
		item.forbidOverlayToFigureIDs = new int[]{2};
		item.raplaceToLevel = 1;
		item.scores = GameRules.match3Cost;
		figures.Add (item);
		return figures.ToArray ();
	}

	#region SpecialFigures

	/// <summary>
	/// Builds six offset sets, each containing the centre (0,0): a 9-cell shape, a horizontal line
	/// of 15 (x from -7 to 7), a vertical line of 15, a 9-cell plus with arms of length 2, an
	/// 11-cell diagonal-armed shape and a 3 by 3 square.
	/// </summary>
	protected static SpecialMatchFigure[] getSpecialFigures(){
		var specialfigures = new List<SpecialMatchFigure> ();
		var item = new SpecialMatchFigure ();

		// Offsets are (x, y) cell steps from the centre; this set has 9 entries.
		item.figurePositions = new Vector2[]{
			///	    x
			/// x x x
			///    x
			///    x
			new Vector2(0, -2),
			
			new Vector2(-1, -1),
			new Vector2(1, -1),
			
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0),
			
			new Vector2(-1, 1),
			new Vector2(1, 1),
			
			new Vector2(0, 2),
		};
		
		specialfigures.Add (item);
		
		item = new SpecialMatchFigure ();
		
		item.figurePositions = new Vector2[]{
			///   x x x x x x x x x x x x x x x
			
			new Vector2(-7, 0),
			new Vector2(-6, 0),
			new Vector2(-5, 0),
			new Vector2(-4, 0),
			new Vector2(-3, 0),
			new Vector2(-2, 0),
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(2, 0),
			new Vector2(3, 0),
			new Vector2(4, 0),
			new Vector2(5, 0),
			new Vector2(6, 0),
			new Vector2(7, 0),
		};
		
		specialfigures.Add (item);
		
		item = new SpecialMatchFigure ();
		
		item.figurePositions = new Vector2[]{
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			///   x
			new Vector2(0, -7),
			new Vector2(0, -6),
			new Vector2(0, -5),
			new Vector2(0, -4),
			new Vector2(0, -3),
			new Vector2(0, -2),
			new Vector2(0, -1),
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(0, 2),
			new Vector2(0, 3),
			new Vector2(0, 4),
			new Vector2(0, 5),
			new Vector2(0, 6),
			new Vector2(0, 7),
		};
		
		specialfigures.Add (item);
		
		item = new SpecialMatchFigure ();
		// Two cells on each side of the centre on both axes, giving 2 + 5 + 2 = 9 cells.
		item.figurePositions = new Vector2[]{
			///    x
			///    x
			/// x x x x x
			///    x
			///    x
			new Vector2(0, -2),
			new Vector2(0, -1),
			
			new Vector2(-2, 0),
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(2, 0),

			new Vector2(0, 1),
			new Vector2(0, 2),
			
		};
		
		specialfigures.Add (item);


		item = new SpecialMatchFigure ();
		
		// Corners at distance 2 and 1 on both diagonals plus the centre row of three, giving 11
		// cells.
		item.figurePositions = new Vector2[]{
			new Vector2(-2, -2), 	new Vector2(2, -2),
			///   x       x
			///    x     x
			///     x x x
			
			new Vector2(-1, -1),  	new Vector2(1, -1),
			///    x
			///   x x x
			///    x
			
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0),
			///     x x x
			///    x     x
			///   x       x
			
			new Vector2(-1, 1),  		new Vector2(1, 1),
			
			new Vector2(-2, 2),   	new Vector2(2, 2)

		};
		
		specialfigures.Add (item);
		
		item = new SpecialMatchFigure ();
		
		// Every cell within one step of the centre, including diagonals.
		item.figurePositions = new Vector2[]{
			// x x x
			// x x x
			// x x x
			
			new Vector2(-1, -1),
			new Vector2(0, -1),
			new Vector2(1, -1),
			
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0),
			
			new Vector2(-1, 1),
			new Vector2(0, 1),
			new Vector2(1, 1)
		};
		
		specialfigures.Add (item);

		return specialfigures.ToArray ();
	}

	#endregion

}
