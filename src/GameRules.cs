using UnityEngine;

/// <summary>
/// Static tuning values for scores, mana, lives and the daily bonus.
/// </summary>
public static class GameRules
{
    /// <summary>
    /// Стоимость тройного матча.
    /// </summary>
    public static int match3Cost = 10;
    /// <summary>
    /// Стоимость четвертного матча.
    /// </summary>
    public static int match4Cost = 50;
    /// <summary>
    /// Стоимость пятерного матча.
    /// </summary>
    public static int match5Cost = 100;
    /// <summary>
    /// Стоимость угловатого пятерного матча.
    /// </summary>
    public static int match5CornerCost = 80;

    /// <summary>
    /// Стоимость символа за уровень.
    /// </summary>
    public static int[] symbolCostByLevel = { 10, 100, 500 };
    /// <summary>
    /// Стоимость заклинания (В очках магии, MP) по его ID.
    /// </summary>
    public static int[] boostManaCost = { 10, 10, 10, 10, 10, 15, 15, 15, 20, 20, 20, 25, 25, 25, 30, 30, 30, 35, 35, 40, 40, 42 };
    /// <summary>
    /// Cколько очков магии даёт час.
    /// </summary>
    public static float manaPerHour = 20;
    /// <summary>
    /// Какого максимального предела MP можно достичь
    /// </summary>
    public static float maxMana = 99;
    /// <summary>
    /// Cколько жизней даёт час.
    /// </summary>
    public static float livesPerHour = 5;
    /// <summary>
    /// Какого максимального предела жизней можно достичь
    /// </summary>
    public static float maxLives = 5;
    /// <summary>
    /// Количество кристаллов в бонусе.
    /// </summary>
    public static int dailyBonusCoins = 10;
    /// <summary>
    /// Час, когда бонус доступен в первый раз.
    /// </summary>
    public static int dailyBonusHoursDelay = 0;
    /// <summary>
    /// Минута, когда бонус доступен в первый раз.
    /// </summary>
    public static int dailyBonusMinutesDelay = 30;

    /// <summary>
    /// The level must be in 1..3, or the lookup throws an index error.
    /// </summary>
    public static int getSymbolCost(int level)
    {
        return symbolCostByLevel[level - 1];
    }

    public static int getBoostManaCost(int boostId)
    {
        return boostManaCost[boostId - 1];
    }
}
