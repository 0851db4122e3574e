/*
 * Keeps the last two symbol ids passed in and turns each pair into a rune number. InitRune shifts
 * the previous id into slot 0 and stores the new one in slot 1, then looks the pair up in a table.
 * The table gives the same rune for either order, and each of the 21 unordered pairs of ids 1 to 6
 * gets its own rune from 1 to 21. Clear resets both slots and the rune to -1.
 */
using UnityEngine;

public class Rune {

	/// <summary>
	/// -1 marks an empty slot; slot 0 is the older id and slot 1 the newer one.
	/// </summary>
	public int[] symbols = new int[]{-1,-1};
	public int currentRune = -1;
	
	public void InitRune(int symbolId)
	{
		// Rebuilds the two-slot array if it was set to null, so the shift below has something to
		// index.
		if(symbols == null)
		{
			symbols = new int[2];
			symbols[0] = -1;
			symbols[1] = -1;
		}
			

		// Example: after InitRune(2), a call to InitRune(5) gives symbols {2,5}, and case 5 with
		// symbols[0] == 2 sets the rune to 18.
		symbols[0] = symbols[1];
		symbols[1] = symbolId;
		// The rune stays -1 after the first id following Clear, or when an id falls outside 1 to
		// 6.
		currentRune = -1;
		
		// Right after Clear, slot 0 is still -1 on the first call, so no pair exists yet.
		if(symbols[0] != -1)
		{
			switch(symbolId)
			{
			case 1:
				if(symbols[0] == 1)
					currentRune = 5;
				if(symbols[0] == 2)
					currentRune = 17;
				if(symbols[0] == 3)
					currentRune = 10;
				if(symbols[0] == 4)
					currentRune = 19;
				if(symbols[0] == 5)
					currentRune = 21;
				if(symbols[0] == 6)
					currentRune = 14;
				break;
			case 2:
				if(symbols[0] == 1)
					currentRune = 17;
				if(symbols[0] == 2)
					currentRune = 3;
				if(symbols[0] == 3)
					currentRune = 8;
				if(symbols[0] == 4)
					currentRune = 16;
				if(symbols[0] == 5)
					currentRune = 18;
				if(symbols[0] == 6)
					currentRune = 12;
				break;
			case 3:
				if(symbols[0] == 1)
					currentRune = 10;
				if(symbols[0] == 2)
					currentRune = 8;
				if(symbols[0] == 3)
					currentRune = 1;
				if(symbols[0] == 4)
					currentRune = 9;
				if(symbols[0] == 5)
					currentRune = 11;
				if(symbols[0] == 6)
					currentRune = 7;
				break;
			case 4:
				if(symbols[0] == 1)
					currentRune = 19;
				if(symbols[0] == 2)
					currentRune = 16;
				if(symbols[0] == 3)
					currentRune = 9;
				if(symbols[0] == 4)
					currentRune = 4;
				if(symbols[0] == 5)
					currentRune = 20;
				if(symbols[0] == 6)
					currentRune = 13;
				break;
			case 5:
				if(symbols[0] == 1)
					currentRune = 21;
				if(symbols[0] == 2)
					currentRune = 18;
				if(symbols[0] == 3)
					currentRune = 11;
				if(symbols[0] == 4)
					currentRune = 20;
				if(symbols[0] == 5)
					currentRune = 6;
				if(symbols[0] == 6)
					currentRune = 15;
				break;
			case 6:
				if(symbols[0] == 1)
					currentRune = 14;
				if(symbols[0] == 2)
					currentRune = 12;
				if(symbols[0] == 3)
					currentRune = 7;
				if(symbols[0] == 4)
					currentRune = 13;
				if(symbols[0] == 5)
					currentRune = 15;
				if(symbols[0] == 6)
					currentRune = 2;
				break;
			}
		}
	}
	
	public void Clear()
	{
		// Clear uses a new array rather than writing into the old one.
		this.symbols = new int[]{-1,-1};
		this.currentRune = -1;
	}
}
