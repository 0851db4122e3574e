/*
 * The board that FieldManager builds from a level: the gems in fieldMatrix and the background
 * cells in backgroundMatrix, both indexed [matrixPositionX][queueIndex], and the swaps, matches,
 * hints, boosts and tutorial locks that FieldManager hands on to it.
 *
 * A column lists its cells from the top down (matrixPositionY grows downward on screen), and gems
 * fall along that queue: into the next cell below that can hold a gem, or through an entry portal
 * to the exit portal of the same number. Exit portals numbered 1 are the spawn cells, where the
 * column's additional matrix and then random gems drop in. A special gem (-3) that comes to rest
 * on a box is collected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Field : MonoBehaviour {

	public FieldManager fieldManager;

	/// <summary>
	/// A cell without a gem holds null.
	/// </summary>
	public List<Symbol[]> fieldMatrix = new List<Symbol[]>();
	public List<BackgroundCell[]> backgroundMatrix = new List<BackgroundCell[]>();

	/// <summary>
	/// In play the editor's marks on the background cells are hidden; ConstructorField keeps them.
	/// </summary>
	public bool hideConstructorFlags = true;

	/// <summary>
	/// The length of one cell step on screen.
	/// </summary>
	public float symbolVectorSize;

	#region Private state

	// The matrixPositionY of every cell, per column, in queue order (the level's matrixCellIndexes).
	List<int[]> _cellIndexes = new List<int[]>();
	// The gems of the additional matrix still to drop in through each column, the next one first.
	List<List<int>> _additionalSymbols = new List<List<int>>();

	MatchFigure[] _matchFigures = new MatchFigure[0];
	SpecialMatchFigure[] _specialFigures = FigureKeeper.specialFigures;

	// The gem each match of GetMatches keeps, and the level that gem rises to.
	Dictionary<MatchInfo, Symbol> _upgradedSymbols = new Dictionary<MatchInfo, Symbol>();
	Dictionary<Symbol, int> _upgradeLevels = new Dictionary<Symbol, int>();
	// The colour a swapped brilliant takes away with it.
	Dictionary<Symbol, int> _brilliantColours = new Dictionary<Symbol, int>();
	// The two gems of the last swap; a match keeps the gem the player moved.
	Symbol[] _lastSwap;

	// Layout in screen pixels, top-left origin, and the world spot of the centre of cell (0, 0).
	float _cellSize;
	float _fieldLeft;
	float _fieldTop;
	float _widthOffset;
	float _heigthOffset;
	Vector3 _origin;

	// The field lies behind the in-game UI (z 5); a selective boost brings it forward to z 7.
	const float fieldDepth = 8f;
	const float backgroundDepth = 0.5f;

	// Tutorial: no gem moves while _gemsLocked; in a lesson only _usableElement moves, one way.
	bool _gemsLocked;
	bool _tutorialMode;
	Vector2 _usableElement = new Vector2(-1, -1);
	Vector2 _allowedDirection;

	#endregion

	#region GameField

	public void GenerateField(GenerateFieldParams fieldParams)
	{
		transform.localPosition = new Vector3(0, 0, fieldDepth);
		_cellIndexes = fieldParams.matrix;

		List<int[]> randomCells = new List<int[]>();
		for (int x = 0; x < _cellIndexes.Count; x++) {
			int length = _cellIndexes[x].Length;
			fieldMatrix.Add(new Symbol[length]);
			backgroundMatrix.Add(new BackgroundCell[length]);

			for (int q = 0; q < length; q++) {
				Transform background = (Transform)Instantiate(fieldManager.getSymbolbackground());
				background.parent = transform;
				BackgroundCell cell = background.GetComponent<BackgroundCell>();
				cell.matrixPositionX = x;
				cell.matrixPositionY = _cellIndexes[x][q];
				cell.queueIndex = q;
				cell.SetBorderState(fieldParams.backgroundBodrersIndexes[x][q]);
				cell.SetBackgroundLockedCellState(fieldParams.backgroundLockedIndexes[x][q]);
				cell.SetBoxState(fieldParams.boxIndexes[x][q]);
				if (fieldParams.portalInIndexes[x][q] > 0) {
					cell.SetPortalState(2);
					cell.SetPortalNumber(fieldParams.portalInIndexes[x][q]);
				}
				if (fieldParams.portalOutIndexes[x][q] > 0) {
					cell.SetPortalState(1);
					cell.SetPortalNumber(fieldParams.portalOutIndexes[x][q]);
				}
				if (hideConstructorFlags) {
					cell.HideConstructorFlags();
				}
				cell.HideSelectionGrid();
				backgroundMatrix[x][q] = cell;

				int id = fieldParams.figureIndexes[x][q];
				cell.canContainsFigure = id != -2;
				Symbol symbol = CreateSymbol(id, fieldParams.figureLevels[x][q]);
				if (symbol != null) {
					fieldMatrix[x][q] = symbol;
					symbol.SetLockState(fieldParams.lockedSymbolsIndexes[x][q]);
					if (id == -1 && symbol.level < 3) {
						randomCells.Add(new int[] { x, q });
					}
				}
			}

			// The bottom gem of the additional matrix is the nearest to the field, so it drops first.
			List<int> additional = new List<int>(fieldParams.additionalMatrixIndexes[x]);
			additional.Reverse();
			_additionalSymbols.Add(additional);
		}

		// Random gems are rolled again while they stand in a line of three; the tries are bounded
		// for levels that let few colours fall.
		foreach (int[] cell in randomCells) {
			Symbol symbol = fieldMatrix[cell[0]][cell[1]];
			for (int tries = 0; tries < 20 && HasLineAt(cell[0], _cellIndexes[cell[0]][cell[1]]); tries++) {
				symbol.Init(-1, symbol.level);
			}
		}

		Layout(fieldParams.heigthLimit, fieldParams.widthLimit, fieldParams.widthOffset, fieldParams.heigthOffset);
		UpdateNeighbours();
	}

	public void InitMatchFigures(MatchFigure[] figures)
	{
		_matchFigures = figures;
	}

	public IEnumerator RedrawField(float heigthLimit, float widthLimit, float widthOffset, float heigthOffset)
	{
		Layout(heigthLimit, widthLimit, widthOffset, heigthOffset);
		yield break;
	}

	/// <summary>
	/// Fits the field into the screen less the limits (a share of the screen kept free at the left
	/// and right, and at the top and bottom). Cells are square; the offsets are the share of a cell
	/// left free around its gem.
	/// </summary>
	void Layout(float heigthLimit, float widthLimit, float widthOffset, float heigthOffset)
	{
		_widthOffset = widthOffset;
		_heigthOffset = heigthOffset;

		int rows = 0;
		foreach (int[] column in _cellIndexes) {
			foreach (int y in column) {
				rows = System.Math.Max(rows, y + 1);
			}
		}
		int columns = _cellIndexes.Count;
		float width = Screen.width * (1 - 2 * widthLimit);
		float heigth = Screen.height * (1 - 2 * heigthLimit);
		_cellSize = System.Math.Min(width / System.Math.Max(columns, 1), heigth / System.Math.Max(rows, 1));
		_fieldLeft = (Screen.width - _cellSize * columns) / 2;
		_fieldTop = Screen.height * heigthLimit + (heigth - _cellSize * rows) / 2;

		Camera camera = Camera.main;
		symbolVectorSize = _cellSize * 2 * camera.orthographicSize / Screen.height;
		_origin = camera.ScreenToWorldPoint(new Vector3(_fieldLeft + _cellSize / 2, Screen.height - _fieldTop - _cellSize / 2, 0));

		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				int y = _cellIndexes[x][q];
				BackgroundCell cell = backgroundMatrix[x][q];
				SpriteToRect.Convert(new Rect(_fieldLeft + x * _cellSize, _fieldTop + y * _cellSize, _cellSize, _cellSize), 0, cell.GetComponent<SpriteRenderer>());
				cell.transform.position = CellPosition(x, y) + Vector3.forward * backgroundDepth;

				Symbol symbol = fieldMatrix[x][q];
				if (symbol != null) {
					PlaceSymbol(symbol, x, q);
					symbol.transform.position = symbol.targetPosition;
				}
			}
		}
	}

	/// <summary>
	/// The world spot of the centre of cell (x, y), at the depth of the gems.
	/// </summary>
	Vector3 CellPosition(int x, int y)
	{
		return new Vector3(_origin.x + x * symbolVectorSize, _origin.y - y * symbolVectorSize, transform.position.z);
	}

	/// <summary>
	/// Puts the gem into cell (x, queueIndex) of the matrices, sized to the cell, to glide there.
	/// </summary>
	void PlaceSymbol(Symbol symbol, int x, int q)
	{
		int y = _cellIndexes[x][q];
		fieldMatrix[x][q] = symbol;
		symbol.matrixPositionX = x;
		symbol.matrixPositionY = y;
		symbol.queueIndex = q;

		Vector3 position = symbol.transform.position;
		SpriteToRect.Convert(new Rect(_fieldLeft + (x + _widthOffset / 2) * _cellSize, _fieldTop + (y + _heigthOffset / 2) * _cellSize,
			_cellSize * (1 - _widthOffset), _cellSize * (1 - _heigthOffset)), 0, symbol.GetComponent<SpriteRenderer>());
		symbol.transform.position = position;
		symbol.targetPosition = CellPosition(x, y);
	}

	/// <summary>
	/// A gem from SpawnManager with its level; level 3 makes a brilliant and bombs get their fuse.
	/// Id -2 gives no gem.
	/// </summary>
	Symbol CreateSymbol(int id, int level)
	{
		Symbol symbol = SpawnManager.Instance.Spawn(level >= 3 ? Symbol.Brilliant : id);
		if (symbol == null)
			return null;
		symbol.transform.parent = transform;
		if (symbol.id == Symbol.Brilliant) {
			symbol.Init(Symbol.Brilliant, 3);
		} else if (level == 2 && IsColour(symbol)) {
			symbol.Init(symbol.id, 2);
		}
		if (symbol.id <= -5 && symbol.id >= -8) {
			symbol.gameObject.AddComponent<SymbolBombController>().InitBomb(symbol);
		}
		return symbol;
	}

	void UpdateNeighbours()
	{
		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				Symbol symbol = fieldMatrix[x][q];
				if (symbol != null) {
					int y = _cellIndexes[x][q];
					symbol.left = GetSymbol(x - 1, y);
					symbol.right = GetSymbol(x + 1, y);
					symbol.up = GetSymbol(x, y - 1);
					symbol.down = GetSymbol(x, y + 1);
				}
			}
		}
	}

	/// <summary>
	/// The queue index of the cell at row y of column x, or -1 where the column has no such cell.
	/// </summary>
	int QueueIndex(int x, int y)
	{
		if (x < 0 || x >= _cellIndexes.Count)
			return -1;
		return System.Array.IndexOf(_cellIndexes[x], y);
	}

	Symbol GetSymbol(int x, int y)
	{
		int q = QueueIndex(x, y);
		return q < 0 ? null : fieldMatrix[x][q];
	}

	BackgroundCell GetBackground(Vector2 element)
	{
		int q = QueueIndex((int)element.x, (int)element.y);
		return q < 0 ? null : backgroundMatrix[(int)element.x][q];
	}

	static bool IsColour(Symbol symbol)
	{
		return symbol != null && symbol.id >= Symbol.GreenID && symbol.id <= Symbol.RedID;
	}

	#endregion

	#region Gravity

	/// <summary>
	/// The cell a gem at (x, q) drops into: the exit of its entry portal, else the next cell below
	/// in the column that can hold a gem.
	/// </summary>
	bool NextCell(int x, int q, out int nextX, out int nextQ)
	{
		BackgroundCell cell = backgroundMatrix[x][q];
		if (cell.portalType == 2) {
			for (nextX = 0; nextX < backgroundMatrix.Count; nextX++) {
				for (nextQ = 0; nextQ < backgroundMatrix[nextX].Length; nextQ++) {
					BackgroundCell exit = backgroundMatrix[nextX][nextQ];
					if (exit.portalType == 1 && exit.portalNumber == cell.portalNumber && exit.canContainsFigure)
						return true;
				}
			}
		}
		nextX = x;
		for (nextQ = q + 1; nextQ < backgroundMatrix[x].Length; nextQ++) {
			if (backgroundMatrix[x][nextQ].canContainsFigure)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Lets every gem fall as far as it can; a locked gem takes its lock along. A gem through a
	/// portal comes out just above the exit. The passes are bounded for portals that lead round in
	/// a ring.
	/// </summary>
	void DropSymbols()
	{
		bool moved = true;
		for (int pass = 0; moved && pass < 1000; pass++) {
			moved = false;
			for (int x = 0; x < fieldMatrix.Count; x++) {
				for (int q = fieldMatrix[x].Length - 1; q >= 0; q--) {
					Symbol symbol = fieldMatrix[x][q];
					int nextX, nextQ;
					if (symbol == null || !NextCell(x, q, out nextX, out nextQ) || fieldMatrix[nextX][nextQ] != null)
						continue;
					fieldMatrix[x][q] = null;
					PlaceSymbol(symbol, nextX, nextQ);
					if (nextX != x || nextQ < q) {
						symbol.transform.position = symbol.targetPosition + Vector3.up * symbolVectorSize;
					}
					moved = true;
				}
			}
		}
	}

	/// <summary>
	/// Drops the gems and fills the spawn cells (exit portals numbered 1) until the board is full,
	/// one gem per spawn cell at a time.
	/// </summary>
	IEnumerator FillField()
	{
		while (true) {
			DropSymbols();
			bool spawned = false;
			for (int x = 0; x < fieldMatrix.Count; x++) {
				for (int q = 0; q < fieldMatrix[x].Length; q++) {
					BackgroundCell cell = backgroundMatrix[x][q];
					if (fieldMatrix[x][q] != null || !cell.canContainsFigure || cell.portalType != 1 || cell.portalNumber != 1)
						continue;
					Symbol symbol = CreateSymbol(getAdditionalSymbolId(x), 1);
					PlaceSymbol(symbol, x, q);
					symbol.transform.position = symbol.targetPosition + Vector3.up * symbolVectorSize;
					spawned = true;
				}
			}
			if (!spawned)
				break;
			yield return new WaitForSeconds(GameManager.Instance.delayBetweenSpawnSymbols);
		}
		UpdateNeighbours();
	}

	/// <summary>
	/// The next gem of the column's additional matrix; a random one when it is used up or has no
	/// gem there.
	/// </summary>
	int getAdditionalSymbolId(int x)
	{
		if (_additionalSymbols[x].Count == 0)
			return -1;
		int id = _additionalSymbols[x][0];
		_additionalSymbols[x].RemoveAt(0);
		if ((id >= Symbol.GreenID && id <= Symbol.Brilliant) || id == Symbol.UniqueID || (id <= -5 && id >= -8))
			return id;
		return -1;
	}

	#endregion

	#region Swap

	/// <summary>
	/// Swaps the gem at (matrixPositionX, matrixPositionY) with its neighbour that way. In a lesson
	/// only the usable gem moves, the way the lesson gives on screen (its Vector2.down is a row
	/// further down the matrix).
	/// </summary>
	public bool Swap(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial)
	{
		if (_gemsLocked)
			return false;
		if (_tutorialMode && (symbolMatrixPosition != _usableElement || swapDirection.x != _allowedDirection.x || swapDirection.y != -_allowedDirection.y))
			return false;
		return SwapByBoost(symbolMatrixPosition, swapDirection, includeSpecial);
	}

	/// <summary>
	/// Swaps the gem at the position with the one the direction leads to, however far. Locked gems
	/// stay, and the special gems (special and bombs) move only with includeSpecial.
	/// </summary>
	public bool SwapByBoost(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial)
	{
		int x = (int)symbolMatrixPosition.x;
		int y = (int)symbolMatrixPosition.y;
		Symbol first = GetSymbol(x, y);
		Symbol second = GetSymbol(x + (int)swapDirection.x, y + (int)swapDirection.y);
		if (first == null || second == null || first.lockLevel > 0 || second.lockLevel > 0)
			return false;
		if (!includeSpecial && (first.id < 0 || second.id < 0))
			return false;

		int firstX = first.matrixPositionX, firstQ = first.queueIndex;
		PlaceSymbol(first, second.matrixPositionX, second.queueIndex);
		PlaceSymbol(second, firstX, firstQ);
		UpdateNeighbours();
		_lastSwap = new Symbol[] { first, second };
		return true;
	}

	public bool HandleHints(int maxHints, bool showHint)
	{
		// A lesson or a frozen board shows no hint and is not shuffled.
		if (_gemsLocked || _tutorialMode)
			return true;
		List<Symbol[]> moves = FindMoves(maxHints);
		if (moves.Count == 0)
			return false;
		if (showHint) {
			Symbol[] move = moves[Random.Range(0, moves.Count)];
			StartCoroutine(PlayHint(move[0], move[1]));
		}
		return true;
	}

	/// <summary>
	/// Up to maxMoves pairs of neighbours whose swap makes a match (a brilliant always does).
	/// </summary>
	List<Symbol[]> FindMoves(int maxMoves)
	{
		List<Symbol[]> moves = new List<Symbol[]>();
		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				Symbol first = fieldMatrix[x][q];
				if (first == null || first.lockLevel > 0)
					continue;
				int y = _cellIndexes[x][q];
				for (int step = 0; step < 2; step++) {
					int secondX = x + 1 - step, secondY = y + step;
					Symbol second = GetSymbol(secondX, secondY);
					if (second == null || second.lockLevel > 0)
						continue;
					if (first.id == Symbol.Brilliant || second.id == Symbol.Brilliant || MakesMatch(x, y, secondX, secondY)) {
						moves.Add(new Symbol[] { first, second });
						if (moves.Count >= maxMoves)
							return moves;
					}
				}
			}
		}
		return moves;
	}

	/// <summary>
	/// Tries the swap of the gems of two cells in fieldMatrix alone and puts them back. It reads the
	/// cells, not the gems' own positions, which lag behind while Shuffle deals.
	/// </summary>
	bool MakesMatch(int firstX, int firstY, int secondX, int secondY)
	{
		int firstQ = QueueIndex(firstX, firstY), secondQ = QueueIndex(secondX, secondY);
		Symbol first = fieldMatrix[firstX][firstQ];
		fieldMatrix[firstX][firstQ] = fieldMatrix[secondX][secondQ];
		fieldMatrix[secondX][secondQ] = first;
		bool match = HasLineAt(firstX, firstY) || HasLineAt(secondX, secondY);
		fieldMatrix[secondX][secondQ] = fieldMatrix[firstX][firstQ];
		fieldMatrix[firstX][firstQ] = first;
		return match;
	}

	/// <summary>
	/// Whether the gem at (x, y) stands in a line of three or more of its colour.
	/// </summary>
	bool HasLineAt(int x, int y)
	{
		Symbol symbol = GetSymbol(x, y);
		if (!IsColour(symbol))
			return false;
		return LineLength(x, y, 1, 0, symbol.id) + LineLength(x, y, -1, 0, symbol.id) >= 2
			|| LineLength(x, y, 0, 1, symbol.id) + LineLength(x, y, 0, -1, symbol.id) >= 2;
	}

	int LineLength(int x, int y, int stepX, int stepY, int id)
	{
		int length = 0;
		Symbol next = GetSymbol(x + stepX, y + stepY);
		while (next != null && next.id == id) {
			length++;
			next = GetSymbol(x + stepX * (length + 1), y + stepY * (length + 1));
		}
		return length;
	}

	/// <summary>
	/// Nudges the two gems of a move toward each other twice.
	/// </summary>
	IEnumerator PlayHint(Symbol first, Symbol second)
	{
		Vector3 shift = (second.targetPosition - first.targetPosition) * 0.2f;
		for (int i = 0; i < 2; i++) {
			if (first == null || second == null)
				yield break;
			first.targetPosition += shift;
			second.targetPosition -= shift;
			yield return new WaitForSeconds(0.15f);
			if (first == null || second == null)
				yield break;
			first.targetPosition = CellPosition(first.matrixPositionX, first.matrixPositionY);
			second.targetPosition = CellPosition(second.matrixPositionX, second.matrixPositionY);
			yield return new WaitForSeconds(0.15f);
		}
	}

	/// <summary>
	/// Deals the free coloured gems out again, so that no line stands and a move is left, and clears
	/// whatever match the dealing could not avoid.
	/// </summary>
	public IEnumerator Shuffle()
	{
		GameManager.Instance.locked = true;

		List<Symbol> symbols = new List<Symbol>();
		List<int[]> cells = new List<int[]>();
		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				Symbol symbol = fieldMatrix[x][q];
				if (IsColour(symbol) && symbol.lockLevel == 0) {
					symbols.Add(symbol);
					cells.Add(new int[] { x, q });
				}
			}
		}

		for (int tries = 0; tries < 100; tries++) {
			for (int i = symbols.Count - 1; i > 0; i--) {
				int j = Random.Range(0, i + 1);
				Symbol symbol = symbols[i];
				symbols[i] = symbols[j];
				symbols[j] = symbol;
			}
			for (int i = 0; i < symbols.Count; i++) {
				fieldMatrix[cells[i][0]][cells[i][1]] = symbols[i];
			}
			if (!HasAnyLine() && FindMoves(1).Count > 0)
				break;
		}

		// The matrix holds the new deal already; the gems move there while they are shrunk.
		foreach (Symbol symbol in symbols) {
			StartCoroutine(symbol.PlayReplacement());
		}
		yield return new WaitForSeconds(0.25f);
		for (int i = 0; i < symbols.Count; i++) {
			PlaceSymbol(symbols[i], cells[i][0], cells[i][1]);
			symbols[i].transform.position = symbols[i].targetPosition;
		}
		UpdateNeighbours();
		yield return new WaitForSeconds(0.25f);

		fieldManager.TryMatch();
	}

	bool HasAnyLine()
	{
		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				if (HasLineAt(x, _cellIndexes[x][q]))
					return true;
			}
		}
		return false;
	}

	#endregion

	#region MatchLogick

	/// <summary>
	/// The figures standing on the board, in FigureKeeper's order. A cell taken by a figure is not
	/// taken again by a later one that forbids overlay with it (1 horizontal, 2 vertical), so a
	/// line of five is not also a line of four or three, while a cross gives two matches. With
	/// includeSpecial a swapped brilliant goes off too, and every raised gem the matches destroy
	/// adds the blast of its special figure, as a delayed match.
	/// </summary>
	public List<MatchInfo> GetMatches(bool includeSpecial)
	{
		List<MatchInfo> matchList = new List<MatchInfo>();
		_upgradedSymbols.Clear();
		_upgradeLevels.Clear();
		_brilliantColours.Clear();

		Dictionary<Symbol, int> takenCells = new Dictionary<Symbol, int>();
		foreach (MatchFigure figure in _matchFigures) {
			int overlayMask = 0;
			foreach (int figureID in figure.forbidOverlayToFigureIDs) {
				overlayMask |= 1 << figureID;
			}
			for (int x = 0; x < fieldMatrix.Count; x++) {
				for (int q = 0; q < fieldMatrix[x].Length; q++) {
					List<Symbol> symbols = FigureSymbols(figure, x, _cellIndexes[x][q]);
					if (symbols == null)
						continue;
					bool free = true;
					foreach (Symbol symbol in symbols) {
						int taken;
						if (takenCells.TryGetValue(symbol, out taken) && (taken & overlayMask) != 0)
							free = false;
					}
					if (!free)
						continue;
					foreach (Symbol symbol in symbols) {
						int taken;
						takenCells.TryGetValue(symbol, out taken);
						takenCells[symbol] = taken | overlayMask;
					}

					MatchInfo match = new MatchInfo();
					match.matchList = symbols.ToArray();
					match.figureScores = figure.scores;
					matchList.Add(match);

					Symbol upgraded = getUpgradedSymbol(symbols, figure.raplaceToLevel);
					if (upgraded != null) {
						_upgradedSymbols[match] = upgraded;
						_upgradeLevels[upgraded] = figure.raplaceToLevel;
					}
				}
			}
		}

		if (includeSpecial) {
			// A brilliant swapped with a gem takes that gem's colour off the board.
			for (int i = 0; _lastSwap != null && i < 2; i++) {
				Symbol brilliant = _lastSwap[i];
				Symbol other = _lastSwap[1 - i];
				if (brilliant == null || brilliant.id != Symbol.Brilliant || brilliant.lockLevel > 0 || fieldMatrix[brilliant.matrixPositionX][brilliant.queueIndex] != brilliant)
					continue;
				MatchInfo match = new MatchInfo();
				match.matchList = IsColour(other) ? new Symbol[] { other, brilliant } : new Symbol[] { brilliant };
				match.figureScores = FigureKeeper.singleMatch.scores;
				matchList.Add(match);
				_brilliantColours[brilliant] = IsColour(other) ? other.id : getCommonestColour();
			}
			AddBlasts(matchList);
		}
		_lastSwap = null;

		return matchList;
	}

	/// <summary>
	/// Special gems (-3) resting on a box are collected.
	/// </summary>
	public List<MatchInfo> GetUniqueMatches()
	{
		List<MatchInfo> matchList = new List<MatchInfo>();
		for (int x = 0; x < fieldMatrix.Count; x++) {
			for (int q = 0; q < fieldMatrix[x].Length; q++) {
				Symbol symbol = fieldMatrix[x][q];
				if (symbol != null && symbol.id == Symbol.UniqueID && symbol.lockLevel == 0 && backgroundMatrix[x][q].boxType > 0) {
					MatchInfo match = new MatchInfo();
					match.matchList = new Symbol[] { symbol };
					match.figureScores = FigureKeeper.singleMatch.scores;
					matchList.Add(match);
				}
			}
		}
		return matchList;
	}

	/// <summary>
	/// The gems of the figure laid from cell (x, y), when all of them share one colour. The first
	/// step of a path is the cell itself; every further step moves one cell that way.
	/// </summary>
	List<Symbol> FigureSymbols(MatchFigure figure, int x, int y)
	{
		Symbol first = GetSymbol(x, y);
		if (!IsColour(first))
			return null;
		List<Symbol> symbols = new List<Symbol>();
		symbols.Add(first);
		for (int i = 1; i < figure.figurePath.Length; i++) {
			switch (figure.figurePath[i]) {
			case "left": x--; break;
			case "right": x++; break;
			case "up": y--; break;
			case "down": y++; break;
			}
			Symbol symbol = GetSymbol(x, y);
			if (symbol == null || symbol.id != first.id)
				return null;
			symbols.Add(symbol);
		}
		return symbols;
	}

	/// <summary>
	/// The gem a figure that raises to level 2 or 3 keeps: the one the player moved, else the one in
	/// the middle, else any; it must be free and below that level.
	/// </summary>
	Symbol getUpgradedSymbol(List<Symbol> symbols, int level)
	{
		if (level < 2)
			return null;
		List<Symbol> candidates = new List<Symbol>();
		foreach (Symbol symbol in symbols) {
			if (symbol.lockLevel == 0 && symbol.level < level && !_upgradedSymbols.ContainsValue(symbol))
				candidates.Add(symbol);
		}
		foreach (Symbol symbol in candidates) {
			if (_lastSwap != null && (_lastSwap[0] == symbol || _lastSwap[1] == symbol))
				return symbol;
		}
		if (candidates.Contains(symbols[symbols.Count / 2]))
			return symbols[symbols.Count / 2];
		return candidates.Count > 0 ? candidates[0] : null;
	}

	/// <summary>
	/// Adds the blasts of the raised gems the matches destroy, and of those the blasts destroy in
	/// turn. A level 2 gem blasts the special figure of its colour, a brilliant takes one colour
	/// off the board; special gems (-3) are spared.
	/// </summary>
	void AddBlasts(List<MatchInfo> matchList)
	{
		Queue<Symbol> pending = new Queue<Symbol>();
		foreach (MatchInfo match in matchList) {
			foreach (Symbol symbol in match.matchList) {
				pending.Enqueue(symbol);
			}
		}
		HashSet<Symbol> blasted = new HashSet<Symbol>();
		while (pending.Count > 0) {
			Symbol symbol = pending.Dequeue();
			if (symbol.level < 2 || symbol.lockLevel > 0 || _upgradedSymbols.ContainsValue(symbol) || !blasted.Add(symbol))
				continue;

			List<Symbol> symbols = new List<Symbol>();
			symbols.Add(symbol);
			if (symbol.id == Symbol.Brilliant) {
				int colour;
				if (!_brilliantColours.TryGetValue(symbol, out colour))
					colour = getCommonestColour();
				foreach (Symbol[] column in fieldMatrix) {
					foreach (Symbol other in column) {
						if (other != null && other.id == colour)
							symbols.Add(other);
					}
				}
			} else {
				SpecialMatchFigure figure = _specialFigures[(symbol.id - 1) % _specialFigures.Length];
				foreach (Vector2 offset in figure.figurePositions) {
					Symbol other = GetSymbol(symbol.matrixPositionX + (int)offset.x, symbol.matrixPositionY + (int)offset.y);
					if (other != null && other != symbol && other.id != Symbol.UniqueID)
						symbols.Add(other);
				}
			}

			MatchInfo blast = new MatchInfo();
			blast.matchList = symbols.ToArray();
			blast.matchWithDelay = true;
			matchList.Add(blast);
			foreach (Symbol other in symbols) {
				pending.Enqueue(other);
			}
		}
	}

	int getCommonestColour()
	{
		int[] counts = new int[Symbol.RedID + 1];
		foreach (Symbol[] column in fieldMatrix) {
			foreach (Symbol symbol in column) {
				if (IsColour(symbol))
					counts[symbol.id]++;
			}
		}
		int colour = Symbol.GreenID;
		for (int id = Symbol.GreenID; id <= Symbol.RedID; id++) {
			if (counts[id] > counts[colour])
				colour = id;
		}
		return colour;
	}

	/// <summary>
	/// Destroys the matches, then the delayed ones, lets the gems fall and refills the board, and
	/// goes on while new matches stand, with GameManager's delays after a match, a destruction and
	/// a spawn. The board is locked till then.
	/// </summary>
	public IEnumerator HandleMatchEvent(List<MatchInfo> matchList)
	{
		GameManager.Instance.locked = true;
		while (matchList.Count > 0) {
			yield return new WaitForSeconds(GameManager.Instance.delayAfterMatch);
			yield return StartCoroutine(DestroyMatches(matchList, false));
			if (matchList.Exists(match => match.matchWithDelay)) {
				yield return new WaitForSeconds(GameManager.Instance.delayAfterMatch);
				SoundManager.Instance.PlayExplosion();
				yield return StartCoroutine(DestroyMatches(matchList, true));
			}
			yield return new WaitForSeconds(GameManager.Instance.delayAfterDestroy);
			yield return StartCoroutine(FillField());
			yield return new WaitForSeconds(GameManager.Instance.delayAfterSpawn);

			matchList = GetMatches(true);
			matchList.AddRange(GetUniqueMatches());
		}
		_upgradedSymbols.Clear();
		GameManager.Instance.locked = false;
	}

	/// <summary>
	/// Scores the matches of one wave and hits their gems; the gem a match keeps rises a level.
	/// </summary>
	IEnumerator DestroyMatches(List<MatchInfo> matchList, bool withDelay)
	{
		HashSet<Symbol> hitSymbols = new HashSet<Symbol>();
		foreach (MatchInfo match in matchList.ToArray()) {
			if (match.matchWithDelay != withDelay)
				continue;
			GameManager.Instance.AddScores(match.figureScores);
			if (!withDelay) {
				GameManager.Instance.ComboMatchesCount++;
			}
			foreach (Symbol symbol in match.matchList) {
				if (!_upgradedSymbols.ContainsValue(symbol) && hitSymbols.Add(symbol)) {
					HitSymbol(symbol);
				}
			}
			Symbol upgraded;
			if (_upgradedSymbols.TryGetValue(match, out upgraded) && upgraded != null) {
				int level = _upgradeLevels[upgraded];
				upgraded.Init(level >= 3 ? Symbol.Brilliant : upgraded.id, level);
				upgraded.GetComponent<ExplosionEffect>().PlayExplosion(0);
			}
			yield return new WaitForSeconds(GameManager.Instance.delayBetweenFlushSymbols);
		}
	}

	/// <summary>
	/// A locked gem loses one lock level; a free one is counted for the tasks and scored, breaks
	/// the lock of its background cell and is destroyed.
	/// </summary>
	void HitSymbol(Symbol symbol)
	{
		if (symbol == null || fieldMatrix[symbol.matrixPositionX][symbol.queueIndex] != symbol)
			return;
		if (symbol.lockLevel > 0) {
			if (symbol.lockLevel == 1) {
				GameManager.Instance.HandleTaskExecution(symbol);
			}
			symbol.SetLockState(symbol.lockLevel - 1);
			return;
		}
		GameManager.Instance.HandleTaskExecution(symbol);
		GameManager.Instance.AddScores(GameRules.getSymbolCost(symbol.level));
		BackgroundCell cell = backgroundMatrix[symbol.matrixPositionX][symbol.queueIndex];
		if (cell.backgroundLockedCellType > 0) {
			cell.DowngradeBackgroundLockedCellState();
		}
		Transform effect = SpawnManager.Instance.SpawnDestroyEffect(getSymbolColor(symbol), GameManager.Instance.delayAfterDestroy);
		effect.position = symbol.transform.position;
		fieldMatrix[symbol.matrixPositionX][symbol.queueIndex] = null;
		Destroy(symbol.gameObject);
	}

	static Color getSymbolColor(Symbol symbol)
	{
		switch (symbol.id) {
		case Symbol.GreenID: return Color.green;
		case Symbol.YellowID: return Color.yellow;
		case Symbol.BlueID: return Color.blue;
		case Symbol.VioletID: return new Color(0.6f, 0.2f, 1f);
		case Symbol.RedID: return Color.red;
		default: return Color.white;
		}
	}

	/// <summary>
	/// The moves left raise as many random gems to level 2, one move at a time, and then every
	/// raised gem on the board goes off.
	/// </summary>
	public IEnumerator EndOfGameDestroyEvent(int count)
	{
		_upgradedSymbols.Clear();
		_brilliantColours.Clear();
		for (int i = 0; i < count; i++) {
			List<Symbol> symbols = new List<Symbol>();
			foreach (Symbol[] column in fieldMatrix) {
				foreach (Symbol symbol in column) {
					if (IsColour(symbol) && symbol.level == 1 && symbol.lockLevel == 0)
						symbols.Add(symbol);
				}
			}
			if (symbols.Count == 0)
				break;
			Symbol raised = symbols[Random.Range(0, symbols.Count)];
			raised.Init(raised.id, 2);
			GameManager.Instance.steps--;
			yield return new WaitForSeconds(GameManager.Instance.delayBetweenFlushSymbols * 2);
		}

		List<MatchInfo> matchList = new List<MatchInfo>();
		foreach (Symbol[] column in fieldMatrix) {
			foreach (Symbol symbol in column) {
				if (symbol != null && symbol.level >= 2 && symbol.lockLevel == 0) {
					MatchInfo match = new MatchInfo();
					match.matchList = new Symbol[] { symbol };
					match.figureScores = FigureKeeper.singleMatch.scores;
					matchList.Add(match);
				}
			}
		}
		AddBlasts(matchList);
		if (matchList.Count > 0) {
			yield return StartCoroutine(HandleMatchEvent(matchList));
		}
		GameManager.Instance.locked = false;
	}

	#endregion

	#region BoostRules

	/// <summary>
	/// The gems of the boost's figure around the chosen one go as one match (special gems are
	/// spared), with the blasts of the raised gems among them.
	/// </summary>
	public IEnumerator ActivateSelectiveBoost(BoostInfo boost, Symbol selectedSymbol)
	{
		// GameManager locks the board right after starting this, so the match waits a frame.
		yield return null;
		_upgradedSymbols.Clear();
		_brilliantColours.Clear();
		List<Symbol> symbols = new List<Symbol>();
		foreach (Vector2 offset in boost.boostFigure) {
			Symbol symbol = GetSymbol(selectedSymbol.matrixPositionX + (int)offset.x, selectedSymbol.matrixPositionY + (int)offset.y);
			if (symbol != null && symbol.id != Symbol.UniqueID && !symbols.Contains(symbol))
				symbols.Add(symbol);
		}
		List<MatchInfo> matchList = new List<MatchInfo>();
		if (symbols.Count > 0) {
			MatchInfo match = new MatchInfo();
			match.matchList = symbols.ToArray();
			match.figureScores = FigureKeeper.singleMatch.scores;
			matchList.Add(match);
			AddBlasts(matchList);
		}
		yield return StartCoroutine(HandleMatchEvent(matchList));
	}

	/// <summary>
	/// The boost's figure laid on a random gem goes off as the selective boost's does on the chosen
	/// one.
	/// </summary>
	public IEnumerator ActivateRandomBoost(BoostInfo boost)
	{
		List<Symbol> symbols = getFreeColoursInRandomOrder();
		if (symbols.Count == 0)
			yield break;
		GameManager.Instance.locked = true;
		yield return StartCoroutine(ActivateSelectiveBoost(boost, symbols[0]));
	}

	/// <summary>
	/// A random gem, with the gems of the boost's figure around it, takes another colour the level
	/// lets fall; where a gem and a colour would line the gem up with its neighbours, those are
	/// taken. The lines then go off as after a swap.
	/// </summary>
	public IEnumerator ActivateRandomChangeBoost(BoostInfo boost)
	{
		List<Symbol> symbols = getFreeColoursInRandomOrder();
		List<int> colours = new List<int>();
		for (int colour = Symbol.GreenID; colour <= Symbol.RedID; colour++) {
			if (!GameManager.Instance.isForbiddelSymbolIndex(colour - 1))
				colours.Insert(Random.Range(0, colours.Count + 1), colour);
		}
		Symbol changed = null;
		int newColour = 0;
		bool lined = false;
		for (int i = 0; i < symbols.Count && !lined; i++) {
			Symbol symbol = symbols[i];
			int own = symbol.id;
			foreach (int colour in colours) {
				if (colour == own)
					continue;
				symbol.id = colour;
				lined = HasLineAt(symbol.matrixPositionX, symbol.matrixPositionY);
				symbol.id = own;
				if (changed == null || lined) {
					changed = symbol;
					newColour = colour;
				}
				if (lined)
					break;
			}
		}
		if (changed == null)
			yield break;
		GameManager.Instance.locked = true;
		_upgradedSymbols.Clear();
		_brilliantColours.Clear();
		foreach (Vector2 offset in boost.boostFigure) {
			Symbol symbol = GetSymbol(changed.matrixPositionX + (int)offset.x, changed.matrixPositionY + (int)offset.y);
			if (IsColour(symbol) && symbol.lockLevel == 0)
				symbol.Init(newColour, symbol.level);
		}
		List<MatchInfo> matchList = GetMatches(true);
		matchList.AddRange(GetUniqueMatches());
		yield return StartCoroutine(HandleMatchEvent(matchList));
	}

	/// <summary>
	/// The colour gems free of locks, shuffled.
	/// </summary>
	List<Symbol> getFreeColoursInRandomOrder()
	{
		List<Symbol> symbols = new List<Symbol>();
		foreach (Symbol[] column in fieldMatrix) {
			foreach (Symbol symbol in column) {
				if (IsColour(symbol) && symbol.lockLevel == 0)
					symbols.Insert(Random.Range(0, symbols.Count + 1), symbol);
			}
		}
		return symbols;
	}

	#endregion

	#region TutorialMechanics

	public void LockAllGems()
	{
		_gemsLocked = true;
	}

	public void UnlockAllGems()
	{
		_gemsLocked = false;
	}

	/// <summary>
	/// A lesson starts: no gem moves, and no cell shows through the tutorial's mask.
	/// </summary>
	public void LockTutorialMatrix()
	{
		_tutorialMode = true;
		_usableElement = new Vector2(-1, -1);
		RemoveCellsFromTutorialMask();
	}

	/// <summary>
	/// The cells of the lesson show through the tutorial's mask.
	/// </summary>
	public void UnlockActiveTutorialElements(Vector2[] elements)
	{
		List<Transform> maskedObjects = TutorialManager.Instance.GetComponent<SpriteMask>().maskedObjects;
		foreach (Vector2 element in elements) {
			BackgroundCell cell = GetBackground(element);
			if (cell != null)
				maskedObjects.Add(cell.transform);
		}
	}

	public void StopTutorial()
	{
		_tutorialMode = false;
		_usableElement = new Vector2(-1, -1);
		RemoveCellsFromTutorialMask();
	}

	/// <summary>
	/// The one gem the lesson lets move, and the way it may go on screen (Vector2.down is down the
	/// screen, one row further in the matrix).
	/// </summary>
	public void UnlockElementAsUsable(Vector2 element, Vector2 allowedReplacementDirection)
	{
		_usableElement = element;
		_allowedDirection = allowedReplacementDirection;
	}

	void RemoveCellsFromTutorialMask()
	{
		List<Transform> maskedObjects = TutorialManager.Instance.GetComponent<SpriteMask>().maskedObjects;
		foreach (BackgroundCell[] column in backgroundMatrix) {
			foreach (BackgroundCell cell in column) {
				maskedObjects.Remove(cell.transform);
			}
		}
	}

	#endregion

	#region Selection grid, arrows and buckets

	public void SetBackgroundSelectionGridState(bool isActive)
	{
		foreach (BackgroundCell[] column in backgroundMatrix) {
			foreach (BackgroundCell cell in column) {
				if (isActive)
					cell.ShowSelectionGrid();
				else
					cell.HideSelectionGrid();
			}
		}
	}

	public void ShowSpecialArrows(Vector2[] elements)
	{
		SetMarkState(elements, "arrow", true);
	}

	public void HideSpecialArrows(Vector2[] elements)
	{
		SetMarkState(elements, "arrow", false);
	}

	public void ShowSpecialBuckets(Vector2[] elements)
	{
		SetMarkState(elements, "bucket", true);
	}

	public void HideSpecialBuckets(Vector2[] elements)
	{
		SetMarkState(elements, "bucket", false);
	}

	/// <summary>
	/// Shows or hides the named child of the background cells at the elements.
	/// </summary>
	void SetMarkState(Vector2[] elements, string mark, bool isActive)
	{
		foreach (Vector2 element in elements) {
			BackgroundCell cell = GetBackground(element);
			if (cell != null)
				cell.transform.FindChild(mark).gameObject.SetActive(isActive);
		}
	}

	#endregion
}
