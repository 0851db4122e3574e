/*
 * Builds and drives a match board from a level JSON string. The string is the debug field when it
 * is non-empty and GameInfoKeeper.MapInput otherwise. Awake parses the per-level rules into a
 * LevelInfo, and Start parses the board layers and builds the board. InitGameField turns each JSON
 * layer into rows of ints, and GenerateField wraps them with the layout margins in a
 * GenerateFieldParams for a new Field child. After that, most public methods forward to
 * _gameField, and any coroutine Field returns is started on this MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Vectrosity;
using System;

/// <summary>
/// Carries every parsed layer and the four layout margins from FieldManager.GenerateField to
/// Field.GenerateField in one object; each layer holds one int[] per row of matrix, row i of every
/// layer describing the same board row.
/// </summary>
public class GenerateFieldParams{
    public List<int[]> matrix;
    public List<int[]> boxIndexes;
    public List<int[]> figureLevels;
    public List<int[]> figureIndexes;
    public List<int[]> portalInIndexes;
    public List<int[]> portalOutIndexes;
    public List<int[]> lockedSymbolsIndexes;
    public List<int[]> backgroundLockedIndexes;
    /// <summary>
    /// Rows here can be shorter than the matching matrix row, or empty, because InitGameField
    /// copies only as many entries as the level supplies.
    /// </summary>
    public List<int[]> additionalMatrixIndexes;
    public List<int[]> backgroundBodrersIndexes;

    /// <summary>
    /// Copied from the FieldManager fields of the same names when the board is generated.
    /// </summary>
    public float widthLimit;
    public float heigthLimit;

    public float widthOffset;
    public float heigthOffset;
}

public class FieldManager : MonoBehaviour {

	/// <summary>
	/// When non-empty, this text replaces GameInfoKeeper.MapInput as the level JSON in both Awake
	/// and Start.
	/// </summary>
	public string debug = string.Empty;
	/// <summary>
	/// Handed out unchanged by getSymbolbackground; nothing else in this class reads it.
	/// </summary>
	public Transform figureBackground;

    /// <summary>
    /// Assigned in GenerateField; every forwarding method below dereferences it.
    /// </summary>
    public Field _gameField{
		get;
		set;
	}

	
	///////////////////////
	
	public float heigthLimit  = 0.15f;
	/// <summary>
	/// These four margins go into GenerateFieldParams at generation and are passed again on each
	/// RedrawField, so a change made at runtime shows only after the next redraw.
	/// </summary>
	public float heigthOffset = 0.1f;
	
	//everedy time when y+=... out of field we can get new symbol
	public float widthLimit  = 0.1f;

	//everedy time when x+=... out of field we can get new symbol
	public float widthOffset = 0.1f;
	
	//default 5
	[Range(1, 10)]
	public int maxHints = 5;

	/// <summary>
	/// Filled in Awake from the level's rulesPerLevel block and replaceable through
	/// setAdditionalLevelInfo.
	/// </summary>
	protected LevelInfo _additionalLevelInfo;
	///////////////////////

	// Use this for initialization
	protected void Awake () {
		SpriteToRect.ChangeCameraSize (100);
		// Re-lays out the board with the current margins whenever the orientation event fires.
		OrientationController.OnChangeOrientationEvent += RedrawField;

		// Rules are read in Awake, so they are available before Start builds the board from the
		// same JSON.
		_additionalLevelInfo = InitGameRulesPerLevel (debug.Length > 0 ? debug : GameInfoKeeper.MapInput);
	}

	protected void Start(){
		InitGameField (debug.Length > 0 ? debug : GameInfoKeeper.MapInput);
		// Resolves matches already present in the generated layout; if there are none, TryMatch
		// clears GameManager.Instance.locked.
		TryMatch ();
	}

	#region GameField

	/// <summary>
	/// Generate game field.
	///</summary>
	/// <param name="levelInfo">Level info text.</param>
	protected virtual void InitGameField(string levelInfo){
		// The root must hold a "matrixInfo" object, and every layer key read below is required
		// except "additionalMatrix"; a missing key makes the Dictionary indexer throw
		// KeyNotFoundException, and a wrong JSON shape makes the casts throw.
		var _cellInfo = (Dictionary<string, object>)Json.Deserialize ( levelInfo );
		var _matrixInfo = (Dictionary<string, object>)_cellInfo["matrixInfo"];

        // matrixCellIndexes sets the row count and each row's length. Every other layer is indexed
        // by them, so it needs at least as many rows and entries; extra entries are ignored.
        List<object> list_ar = (List<object>)_matrixInfo["matrixCellIndexes"];
        List<int[]> matrixIndexes = new List<int[]> ();

        List<object> list_symbol = (List<object>)_matrixInfo["matrixSymbolIndexes"];
        List<int[]> figureIndexes = new List<int[]>();

        List<object> list_symbol_levels = (List<object>)_matrixInfo["matrixSymbolLevels"];
        List<int[]> figureLevels = new List<int[]>();

        List<object> list_locked_symbols = (List<object>)_matrixInfo["lockedSymbolsIndexes"];
		List<int[]> lockedSymbolsIndexes = new List<int[]>();

		List<object> listBackbroundBodrersIndexes = (List<object>)_matrixInfo["backbroundBodrersIndexes"];
		List<int[]> backbroundBodrersIndexes = new List<int[]>();

        List<object> list_portal_in = (List<object>)_matrixInfo["portalInIndexes"];
        List<int[]> portalInIndexes = new List<int[]>();

        List<object> list_portal_out = (List<object>)_matrixInfo["portalOutIndexes"];
        List<int[]> portalOutIndexes = new List<int[]>();

		List<object> listBackgroundLockedIndexes = (List<object>)_matrixInfo["backgroundLockedCellIndexes"];
		List<int[]> backgroundLockedIndexes = new List<int[]>();

		List<object> list_box_items = (List<object>)_matrixInfo["boxIndexes"];
		List<int[]> boxIndexes = new List<int[]>();


		List<object> listAdditionalElements = new List<object>();
		// An absent or empty additionalMatrix becomes one null per row, so
		// listAdditionalElements[i] stays in range; with 8 matrix rows and no key, each of the 8
		// rows ends up as an empty int[]. A non-empty additionalMatrix must supply a row for each
		// matrix row.
		if (_matrixInfo.ContainsKey("additionalMatrix")) {

			listAdditionalElements = (List<object>)_matrixInfo
			["additionalMatrix"];

			if(listAdditionalElements.Count == 0){
				listAdditionalElements.AddRange(new object[list_ar.Count]);
			}

		}
		else{
			listAdditionalElements = new List<object>();
			listAdditionalElements.AddRange(new object[list_ar.Count]);
		}

		List<int[]> additionalMatrixIndexes = new List<int[]>();

        for (int i = 0; i < list_ar.Count; i++){
            List<object> _ar_item = (List<object>)list_ar[i];
			List<int> _matrix_ar_item = new List<int> ();

            List<object> _symbol_levels_item = (List<object>)list_symbol_levels[i];
            List<int> _symbol_levels_int_item = new List<int>();

            List<object> _symbol_item = (List<object>)list_symbol[i];
            List<int> _symbol_int_item = new List<int> ();

            List<object> _locked_symbols_item = (List<object>)list_locked_symbols[i];
			List<int> _locked_symbols_int_item = new List<int>();

			List<object> _backbroundBodrersIndexes_item = (List<object>)listBackbroundBodrersIndexes[i];
			List<int> _backbroundBodrersIndexes_int_item = new List<int>();

            List<object> _position_portal_in_item = (List<object>)list_portal_in[i];
            List<int> _position_portal_in_int_item = new List<int>();

            List<object> _position_portal_out_item = (List<object>)list_portal_out[i];
            List<int> _position_portal_out_int_item = new List<int>();

			List<object> _backgroundLockedIndexes_item = (List<object>)listBackgroundLockedIndexes[i];
			List<int> _backgroundLockedIndexes_int_item = new List<int>();

			List<object> _box_items_item = (List<object>)list_box_items[i];
			List<int> _box_items_int_item = new List<int>();

			List<object> listAdditionalElements_int_item = new List<object>();

			// A null row leaves the list empty, so nothing is copied for that row.
			if(listAdditionalElements[i] != null){
				listAdditionalElements_int_item = (List<object>)listAdditionalElements[i];
			}

			List<int> additionalElements_item = new List<int>();

            // Convert.ToInt32 turns the deserializer's numeric objects into ints, cell by cell,
            // for every layer at once.
            for (int j = 0; j < _ar_item.Count; j++){
				_matrix_ar_item.Add(Convert.ToInt32(_ar_item[j]));

                _symbol_levels_int_item.Add(Convert.ToInt32(_symbol_levels_item[j]));
                _symbol_int_item.Add(Convert.ToInt32(_symbol_item[j]));

                _locked_symbols_int_item.Add(Convert.ToInt32(_locked_symbols_item[j]));
				_backbroundBodrersIndexes_int_item.Add(Convert.ToInt32(_backbroundBodrersIndexes_item[j]));

                _position_portal_in_int_item.Add(Convert.ToInt32(_position_portal_in_item[j]));
                _position_portal_out_int_item.Add(Convert.ToInt32(_position_portal_out_item[j]));

				_backgroundLockedIndexes_int_item.Add(Convert.ToInt32(_backgroundLockedIndexes_item[j]));

				_box_items_int_item.Add(Convert.ToInt32(_box_items_item[j]));

				// Additional rows may be shorter than the matrix row; with a matrix row of 5 and
				// an additional row of 3, only j = 0..2 are copied, giving an int[3].
				if(listAdditionalElements_int_item.Count > 0 && j < listAdditionalElements_int_item.Count)
					additionalElements_item.Add(Convert.ToInt32(listAdditionalElements_int_item[j]));

            }



            // Each layer gains exactly one array per row, keeping row indexes aligned across all
            // layers.
            matrixIndexes.Add (_matrix_ar_item.ToArray ());

            figureLevels.Add (_symbol_levels_int_item.ToArray());
            figureIndexes.Add (_symbol_int_item.ToArray ());

            lockedSymbolsIndexes.Add(_locked_symbols_int_item.ToArray());
			backbroundBodrersIndexes.Add(_backbroundBodrersIndexes_int_item.ToArray());

            portalInIndexes.Add(_position_portal_in_int_item.ToArray());
            portalOutIndexes.Add(_position_portal_out_int_item.ToArray());

			backgroundLockedIndexes.Add(_backgroundLockedIndexes_int_item.ToArray());

			boxIndexes.Add(_box_items_int_item.ToArray());

			additionalMatrixIndexes.Add(additionalElements_item.ToArray());
        }

        GenerateField (matrixIndexes, figureIndexes, figureLevels,
            lockedSymbolsIndexes, backbroundBodrersIndexes,
            portalInIndexes, portalOutIndexes,
            backgroundLockedIndexes, boxIndexes, additionalMatrixIndexes);
	}

	/// <summary>
	/// Static and independent of the board parse: without "rulesPerLevel" it returns a fresh
	/// default LevelInfo. Inside that block, title, description, stepsPerLevel, scoresRequired and
	/// tasksPerLevel are required; useBoostWithId defaults to 0, and forbiddenSymbols is optional.
	/// </summary>
	public static LevelInfo InitGameRulesPerLevel(string levelInfoString){
		var _mapInfo = (Dictionary<string, object>)Json.Deserialize ( levelInfoString );
		if (!_mapInfo.ContainsKey ("rulesPerLevel")) {
			return new LevelInfo();
		}

		// All six colours start as true and keep that value unless the level supplies
		// forbiddenSymbols.
		var forbiddenSymbolDefault = new Dictionary<string, bool>();
		forbiddenSymbolDefault.Add("green",	 true);
		forbiddenSymbolDefault.Add("yellow",	 true);
		forbiddenSymbolDefault.Add("white", 	 true);
		forbiddenSymbolDefault.Add("blue",	 	 true);
		forbiddenSymbolDefault.Add("violet",  	 true);
		forbiddenSymbolDefault.Add("red",     	 true);

		var _rulesPerLevel = (Dictionary<string, object>)_mapInfo ["rulesPerLevel"];
		
		string title = Convert.ToString(_rulesPerLevel ["title"]);
		string description = Convert.ToString(_rulesPerLevel ["description"]);
		
		int stepsPerLevel = Convert.ToInt32(_rulesPerLevel ["stepsPerLevel"]);
		// Only the first three scoresRequired entries are read; fewer than three throws
		// ArgumentOutOfRangeException.
		int[] scoresRequired = new int[3];
		
		var _scoresRequired = (List<object>)_rulesPerLevel ["scoresRequired"];
		
		scoresRequired [0] = Convert.ToInt32 (_scoresRequired [0]);
		scoresRequired [1] = Convert.ToInt32 (_scoresRequired [1]);
		scoresRequired [2] = Convert.ToInt32 (_scoresRequired [2]);
		
		var tasks = (Dictionary<string, object>)_rulesPerLevel["tasksPerLevel" ];
		List<TaskInfo> resultTasks = new List<TaskInfo>();

		int useBoostWithId = 0;
		if (_rulesPerLevel.ContainsKey ("useBoostWithId")) {
			useBoostWithId = Convert.ToInt32 (_rulesPerLevel["useBoostWithId"]);
		}

		foreach(var task in tasks){
			var key = task.Key;
			var value = Convert.ToInt32(task.Value);

			// Each task key is matched case-insensitively to a TaskInfo.TaskType name; an unknown
			// name makes Enum.Parse throw ArgumentException, and the value is the task's integer
			// target.
			var type = (TaskInfo.TaskType)(Enum.Parse(typeof(TaskInfo.TaskType), key, true));
			resultTasks.Add(new TaskInfo(type, value));
		}

		LevelInfo tmpInfo = new LevelInfo ();
		tmpInfo.title = title;
		tmpInfo.description = description;
		tmpInfo.stepsPerLevel = stepsPerLevel;
		tmpInfo.scoresRequired = scoresRequired;
		tmpInfo.tasksPrelevel = resultTasks;
		tmpInfo.useBoostWithId = useBoostWithId;

		if (_rulesPerLevel.ContainsKey ("forbiddenSymbols")) {
			// When present, this object must hold all six colour keys, since each is read through
			// the indexer and overwrites the default.
			var _forbbidenSymbols = (Dictionary<string, object>)_rulesPerLevel["forbiddenSymbols"];
			forbiddenSymbolDefault["green"] = 	Convert.ToBoolean(_forbbidenSymbols["green"]);
			forbiddenSymbolDefault["yellow"] =	Convert.ToBoolean(_forbbidenSymbols["yellow"]);
			forbiddenSymbolDefault["white"] = 	Convert.ToBoolean(_forbbidenSymbols["white"]);
			forbiddenSymbolDefault["blue"] = 	Convert.ToBoolean(_forbbidenSymbols["blue"]);
			forbiddenSymbolDefault["violet"] = Convert.ToBoolean(_forbbidenSymbols["violet"]);
			forbiddenSymbolDefault["red"] = 	Convert.ToBoolean(_forbbidenSymbols["red"]);
		}

		tmpInfo.forbiddenSymbols = forbiddenSymbolDefault;

		return tmpInfo;
	}

	/// <summary>
	/// Generates the field by matrixs.
	/// 
    /// <param name="matrix">i==empty cell 0 == closed cell.</param>
    /// <param name="figureIndexes">-1 == no free symbols in matrix.</param>
	/// <param name="portalInIndexes">Portal in indexes.</param>
	/// <param name="portalOutIndexes">Portal out indexes.</param>
	/// <param name="backgroundLockedIndexes">Check if background unlocked.</param>
	/// <param name="boxIndexes">Box indexes.</param>
	/// </summary>
	protected virtual void GenerateField(List<int[]> matrix, List<int[]> figureIndexes,
		List<int[]> figureLevels, List<int[]> lockedSymbolsIndexes,
		List<int[]> backbroundBodrersIndexes, List<int[]> portalInIndexes,
		List<int[]> portalOutIndexes, List<int[]> backgroundLockedIndexes,
		List<int[]> boxIndexes, List<int[]> additionalMatrixIndexes){

		// The new "field" object is parented under this manager and given a back-reference to it;
		// _gameField is set before the board is generated.
		GameObject _field = new GameObject ("field");
		Field field = _field.AddComponent<Field> ();
		field.fieldManager = this;
		_gameField = field;


		_field.transform.parent = transform;
        GenerateFieldParams gp = new GenerateFieldParams();
        gp.matrix = matrix; 
        gp.boxIndexes = boxIndexes;
        gp.widthLimit = widthLimit;
        gp.heigthLimit = heigthLimit;
        gp.widthOffset = widthOffset;
        gp.heigthOffset = heigthOffset;
        gp.figureLevels = figureLevels;
        gp.figureIndexes = figureIndexes;
        gp.portalInIndexes = portalInIndexes;
        gp.portalOutIndexes = portalOutIndexes;
        gp.lockedSymbolsIndexes = lockedSymbolsIndexes;
		gp.backgroundLockedIndexes = backgroundLockedIndexes;
        gp.additionalMatrixIndexes = additionalMatrixIndexes;
		gp.backgroundBodrersIndexes = backbroundBodrersIndexes;

        field.GenerateField (gp);

		// Runs after Field.GenerateField; FigureKeeper.figures builds a fresh array on each read.
		field.InitMatchFigures (FigureKeeper.figures);
	}



	#endregion

	#region Common Rules


	/// <summary>
	/// Every time-we will have new field with new points.
	/// For use new values - use run RedrawField();
	/// </summary>
	public void RedrawField(){
        // The margins are passed in the order heigthLimit, widthLimit, widthOffset, heigthOffset,
        // which differs from the field declaration order.
        StartCoroutine (_gameField.RedrawField (heigthLimit, widthLimit, widthOffset, heigthOffset));
	}

	#endregion

	#region Swap

	/// <summary>
	/// Swap symbol at center point depending on nagtive value
	/// Matrix center == symbol position.
	/// With rules(no special symbols)
	/// </summary>
	public bool Swap(Vector2 symbolMatrixPosition, Vector2 swapDirection){
		// Passes includeSpecial as true, the same as calling the three-argument overload with
		// true.
		return _gameField.Swap (symbolMatrixPosition, swapDirection, true);
	}

	/// <summary>
	/// Swap specific symbol.
	/// </summary>
	/// <param name="symbolMatrixPosition">Symbol matrix position.</param>
	/// <param name="swapDirection">Swap direction.</param>
	public bool Swap(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial){
		return _gameField.Swap (symbolMatrixPosition, swapDirection, includeSpecial);
	}

	public bool SwapByBoost(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial){
		// Forwards to Field.SwapByBoost and returns its result unchanged.
		return _gameField.SwapByBoost (symbolMatrixPosition, swapDirection, includeSpecial);
	}

	#region Hint

	/// <summary>
	/// Shows the hint on screen.
	/// </summary>
	public void ShowHint() {
		// When HandleHints with the maxHints cap returns false, the board is shuffled in a
		// coroutine instead.
		if (_gameField.HandleHints (maxHints, true)==false) {
			StartCoroutine (_gameField.Shuffle ());
		}
	}

	#endregion

	#endregion
	
	#region MatchLogick

	/// <summary>
	/// Try to do match figure on game screen...
	/// </summary>
	/// <returns><c>true</c>, if match was performed, <c>false</c> otherwise.</returns>
	public bool TryMatch(){
		List<MatchInfo> matchList = new List<MatchInfo> ();
		// Match handling runs as a coroutine, so this returns true as soon as matches are found,
		// before they are removed; an empty result unlocks input through
		// GameManager.Instance.locked.
		matchList = _gameField.GetMatches (true);

		if (matchList.Count > 0) {
			DestroyMatchLines (matchList);
		} else {
			GameManager.Instance.locked = false;
		}

		return matchList.Count > 0;
	}

	public bool TryMatch(out List<MatchInfo> matchList){
		matchList = new List<MatchInfo> ();
		// Same flow as the overload above, but hands the found matches back to the caller.
		matchList = _gameField.GetMatches (true);
		
		if (matchList.Count > 0) {
			DestroyMatchLines (matchList);
		} else {
			GameManager.Instance.locked = false;
		}
		
		return matchList.Count > 0;
	}

	public bool TryMatch(bool includeUnique){
		List<MatchInfo> matchList = new List<MatchInfo> ();
		List<MatchInfo> uniqueList = new List<MatchInfo> ();

		matchList = _gameField.GetMatches (true);

		if (includeUnique) {
			// Unique matches are appended to the regular ones, so a unique match alone is enough
			// to start handling and keep the game locked.
			uniqueList = _gameField.GetUniqueMatches();
			matchList.AddRange(uniqueList);
		}

		if (matchList.Count > 0) {
			DestroyMatchLines (matchList);
		} else {
			GameManager.Instance.locked = false;
		}
		
		return matchList.Count > 0;
	}

	/// <summary>
	/// Destroies the match lines.
	/// </summary>
	/// <param name="matchList">Match list.</param>
	void DestroyMatchLines(List<MatchInfo> matchList){
		// Started on this MonoBehaviour, so Unity stops the routine if this object is deactivated
		// or destroyed.
		StartCoroutine(_gameField.HandleMatchEvent(matchList));
	}

	#endregion
	#region EndOfGameDestroy

	public IEnumerator EndOfGameDestroyEvent(int count){
		// Yielding on the nested coroutine makes a caller that yields on this method wait until
		// the field's routine finishes.
		yield return StartCoroutine (_gameField.EndOfGameDestroyEvent (count));
	}

	#endregion

	#region BoostRules

	/// <summary>
	/// Activates the selective boost.
	/// </summary>
	/// <param name="boost">Boost.</param>
	/// <param name="selectedSymbol">Selected symbol.</param>
	public void ActivateSelectiveBoost(BoostInfo boost, Symbol selectedSymbol){
		// Each boost call starts Field's routine and returns at once; the effect plays out over
		// later frames.
		StartCoroutine (_gameField.ActivateSelectiveBoost (boost, selectedSymbol));
	}

	public void ActivateRandomBoost(BoostInfo boost){
		StartCoroutine (_gameField.ActivateRandomBoost (boost));
	}

	public void ActivateRandomChangeBoost(BoostInfo boost){
		StartCoroutine (_gameField.ActivateRandomChangeBoost (boost));
	}

	#endregion

	#region Get Special Values

	/// <summary>
	/// Get the Symbol background item.
	/// Let to replace sprite to your own.
	/// </summary>
	/// <returns>The symbol background.</returns>
	public Transform getSymbolbackground(){
		// Returns the inspector-assigned figureBackground.
		return figureBackground;
	}

	/// <summary>
	/// Gets the size of the symbol descrection vector size.
	/// Swipe and get position + current vector(one cell length) * vector size
	/// </summary>
	/// <returns>The symbol vector size.</returns>
	public float getSymbolVectorSize(){
		// Read live from the current field on each call.
		return _gameField.symbolVectorSize;
	}

	#endregion

	#region Additional Level Info

	/// <summary>
	/// The rules parsed in Awake, or whatever setAdditionalLevelInfo stored last.
	/// </summary>
	public LevelInfo getAdditionalLevelInfo(){
		return _additionalLevelInfo;
	}

	public void setAdditionalLevelInfo(LevelInfo levelInfo){
		_additionalLevelInfo = levelInfo;
	}

	#endregion

	#region TutorialMechanics

	/// <summary>
	/// Lock all gems.
	/// </summary>
	public void LockAllGems(){
		// The tutorial methods below forward directly to the field without checks of their own.
		_gameField.LockAllGems ();
	}

	/// <summary>
	/// Unlocks all gems.
	/// </summary>
	public void UnlockAllGems(){

		_gameField.UnlockAllGems ();

	}

	public void LockTutorialMatrix(){

		_gameField.LockTutorialMatrix ();

	}

	public void UnlockActiveTutorialElements(Vector2[] elements){

		_gameField.UnlockActiveTutorialElements (elements);

	}

	public void StopTutorialScenario(){
		
		_gameField.StopTutorial();
		
	}


	/// <summary>
	/// Forwards the element and its allowed replacement direction to Field.UnlockElementAsUsable.
	/// </summary>
	public void UnlockElementAsUsable(Vector2 element, Vector2 allowedReplacementDirection){
		_gameField.UnlockElementAsUsable (element, allowedReplacementDirection);
	}

	#endregion

	#region SelectionGrid

	/// <summary>
	/// Sets the state of the grid.
	/// Indicates which gems you can use for movement
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetSelectionGridState(bool isActive){
		// Forwards the flag to Field.SetBackgroundSelectionGridState.
		_gameField.SetBackgroundSelectionGridState(isActive);
	}

	#endregion

	#region Special Directions Arrows

	/// <summary>
	/// Shows the arrows.
	/// </summary>
	/// <param name="elements">Elements.</param>
	public void ShowSpecialArrows(Vector2[] elements){
		// The arrow and bucket overlay methods below pass the element positions through unchanged.
		_gameField.ShowSpecialArrows (elements);
	}

	/// <summary>
	/// Hides the arrows.
	/// </summary>
	/// <param name="elements">Elements.</param>
	public void HideSpecialArrows(Vector2[] elements){
		_gameField.HideSpecialArrows (elements);
	}

	#endregion

	#region Buckets

	/// <summary>
	/// Shows the special buckets.
	/// </summary>
	/// <param name="elements">Buckets elements.</param>
	public void ShowSpecialBuckets(Vector2[] elements){
		_gameField.ShowSpecialBuckets (elements);
	}

	/// <summary>
	/// Hides the special buckets.
	/// </summary>
	/// <param name="elements">Buckets elements.</param>
	public void HideSpecialBuckets(Vector2[] elements){
		_gameField.HideSpecialBuckets (elements);
	}

	#endregion
}
