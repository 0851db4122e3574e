/*
 * Plain data for one boost: text, level, capacity, costs, rune indices, selection type and figure
 * offsets.
 */
using UnityEngine;

public class BoostInfo
{
    public enum BoostType {
        Selective,
        Random,
        RandomChange
    }
    public string description = string.Empty;
    public string name = string.Empty;
    public int boostId;
    public int level;
    public int capacity;
    public int manaCost;
    public int price;
    public int[] runeCombinationIndex;
    public BoostType boostType;
    public Vector2[] boostFigure;
}
