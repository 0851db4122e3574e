/*
 * Builds a fixed catalogue of boost definitions when the component wakes and exposes it through a
 * static Instance, so other code can look a boost up by its numeric id. Awake fills one list in
 * three passes, one per BoostInfo.BoostType (Selective, then Random, then RandomChange), so list
 * order follows type and not id. Each entry pairs a display name, an unlock level, a pair of rune
 * indices, a price, a mana cost from GameRules.getBoostManaCost for the same id, and a set of grid
 * offsets. getBoost finds entries by scanning this list, so code that reaches Instance before this
 * Awake runs gets no catalogue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BoostManager : MonoBehaviour {
    /// <summary>
    /// Assigned in both Awake and Start; if several BoostManager objects exist, whichever runs
    /// Awake or Start last ends up as Instance.
    /// </summary>
    public static BoostManager Instance;

    /// <summary>
    /// Although public, Awake replaces it with a new empty list, so any entries set in the
    /// Inspector are dropped. After Awake it holds 21 entries with ids 1 to 21, each exactly once.
    /// </summary>
    public List<BoostInfo> boostList;
    public Transform cometLightingEnd;
    public Transform cometLightingStart;
    public Transform cometStart;

    public Transform fireCometStart;

    public Transform waterCometStart;

    /// <summary>
    /// The list must exist before the Init methods run, because they only Add to it. Their call
    /// order fixes the list order: ten Selective, then six Random, then five RandomChange entries.
    /// </summary>
    private void Awake() {
        boostList = new List<BoostInfo>();
        Instance = this;
        InitSelective();
        InitRandom();
        InitRandomChange();
    }

    /// <summary>
    /// Sets Instance again, to the same object Awake already stored.
    /// </summary>
    private void Start() {
        Instance = this;
    }

    /// <summary>
    /// Adds the ten Selective boosts, with ids 1, 4, 6, 9, 12, 10, 15, 17, 14 and 18 in that order.
    /// Ids are not contiguous within a type, so look boosts up with getBoost rather than by list
    /// position.
    /// </summary>
    void InitSelective() {
        BoostInfo boostInfo = new BoostInfo();
        // The embedded newline splits the name over two lines when it is rendered as text.
        boostInfo.name = "Цельный\nудар";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 1;
        // The mana cost lives in GameRules and is looked up by id, so the argument must match
        // boostId. Each entry below follows the same pattern.
        boostInfo.manaCost = GameRules.getBoostManaCost(1);
        // Prices rise by 10 in list order across all three Init methods, from 10 here to 210 for
        // the last RandomChange entry.
        boostInfo.price = 10;
        // Both indices of every pair lie in 0 to 5. Across the 21 boosts, each unordered pair from
        // 0 to 5 appears exactly once: six doubles such as 2,2 plus the fifteen mixed pairs. This
        // leaves no free pair in that range for a new boost.
        boostInfo.runeCombinationIndex = new int[] {
            2, 2
        };
        // Offsets are relative to the centre cell, so a single 0,0 covers only that cell.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Эфирный\nразряд";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 4;
        boostInfo.runeCombinationIndex = new int[] {
            3, 3
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(4);
        boostInfo.price = 20;
        // A 3 by 3 block: the centre and its eight neighbours.
        boostInfo.boostFigure = new Vector2[] {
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
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Реактивное\nсмещение";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 6;
        boostInfo.runeCombinationIndex = new int[] {
            4, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(6);
        boostInfo.price = 30;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Губительная\nволна";
        boostInfo.level = 42;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 9;
        boostInfo.runeCombinationIndex = new int[] {
            2, 3
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(9);
        boostInfo.price = 40;
        // A 5 by 5 block with offsets from -2 to 2 on both axes, 25 in all.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(-2, -2), new Vector2(-1, -2), new Vector2(0, -2), new Vector2(1, -2), new Vector2(2, -2),
            new Vector2(-2, -1), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(2, -1),
            new Vector2(-2, 0), new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0),
            new Vector2(-2, 1), new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1),
            new Vector2(-2, 2), new Vector2(-1, 2), new Vector2(0, 2), new Vector2(1, 2), new Vector2(2, 2)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Убийца\nгоризонта";
        boostInfo.level = 60;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 12;
        boostInfo.runeCombinationIndex = new int[] {
            5, 1
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(12);
        boostInfo.price = 50;
        // A horizontal row of 15 cells, x from -7 to 7, with y fixed at 0.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(-7, 0), new Vector2(-6, 0), new Vector2(-5, 0), new Vector2(-4, 0),new Vector2(-3, 0),
            new Vector2(-2, 0), new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0),
            new Vector2(3, 0), new Vector2(4, 0), new Vector2(5, 0), new Vector2(6, 0), new Vector2(7, 0),
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Огненный\nстолб";
        boostInfo.level = 48;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 10;
        boostInfo.runeCombinationIndex = new int[] {
            2, 0
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(10);
        boostInfo.price = 60;
        // The vertical counterpart of the row above: x fixed at 0, y from -7 to 7.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, -7), new Vector2(0, -6), new Vector2(0, -5), new Vector2(0, -4), new Vector2(0, -3),
            new Vector2(0, -2), new Vector2(0, -1), new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 2),
            new Vector2(0, 3), new Vector2(0, 4), new Vector2(0, 5), new Vector2(0, 6), new Vector2(0, 7),
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Предавание\nогню";
        boostInfo.level = 74;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 15;
        boostInfo.runeCombinationIndex = new int[] {
            5, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(15);
        boostInfo.price = 70;
        // Two diagonals of 15 offsets each, listed one after the other. The first runs from -7,7
        // down to 7,-7 and the second from 7,7 down to -7,-7, forming an X.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(-7, 7), 
            new Vector2(-6, 6), 
            new Vector2(-5, 5), 
            new Vector2(-4, 4), 
            new Vector2(-3, 3),
            new Vector2(-2, 2), 
            new Vector2(-1, 1), 
            new Vector2(0, 0), 
            new Vector2(1, -1), 
            new Vector2(2, -2),
            new Vector2(3, -3), 
            new Vector2(4, -4), 
            new Vector2(5, -5), 
            new Vector2(6, -6), 
            new Vector2(7, -7),
            new Vector2(7, 7),
            new Vector2(6, 6), 
            new Vector2(5, 5), 
            new Vector2(4, 4), 
            new Vector2(3, 3),
            new Vector2(2, 2), 
            new Vector2(1, 1),
            new Vector2(0, 0), 
            new Vector2(-1, -1),
            new Vector2(-2, -2),
            new Vector2(-3, -3),
            new Vector2(-4, -4),
            new Vector2(-5, -5),
            new Vector2(-6, -6),
            new Vector2(-7, -7)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Феерический\nхамелеон";
        boostInfo.level = 82;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 17;
        boostInfo.runeCombinationIndex = new int[] {
            1, 0
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(17);
        boostInfo.price = 80;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Поглотитель\nцвета";
        boostInfo.level = 68;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 14;
        boostInfo.runeCombinationIndex = new int[] {
            5, 0
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(14);
        boostInfo.price = 90;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Великий\nзвездопад";
        boostInfo.level = 96;
        boostInfo.boostType = BoostInfo.BoostType.Selective;
        boostInfo.boostId = 18;
        boostInfo.runeCombinationIndex = new int[] {
            1, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(18);
        boostInfo.price = 100;
        // Covers the four diagonal neighbours and the four cells two steps away along each axis.
        // The centre is not included.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(-1, -1),
            new Vector2(1, 1),
            new Vector2(1, -1),
            new Vector2(-1, 1),
            new Vector2(1, 1),
            new Vector2(-2, 0),
            new Vector2(2, 0),
            new Vector2(0, -2),
            new Vector2(0, 2)
        };
        boostList.Add(boostInfo);
    }


    /// <summary>
    /// Adds the six Random boosts, ids 2, 7, 13, 19, 20 and 21 in that order. Several of them reuse
    /// shapes from the Selective list under a different type.
    /// </summary>
    void InitRandom() {
        BoostInfo boostInfo = new BoostInfo();
        boostInfo.name = "Великое\nкрушение";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 2;
        boostInfo.runeCombinationIndex = new int[] {
            5, 5
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(2);
        boostInfo.price = 110;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Сильный\nштурм";
        boostInfo.level = 34;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 7;
        boostInfo.runeCombinationIndex = new int[] {
            2, 5
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(7);
        boostInfo.price = 120;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Цепной\nкрах";
        boostInfo.level = 62;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 13;
        boostInfo.runeCombinationIndex = new int[] {
            5, 3
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(13);
        boostInfo.price = 130;
        // The same 3 by 3 block as the Selective id 4.
        boostInfo.boostFigure = new Vector2[] {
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
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Повальный\nвыжиг";
        boostInfo.level = 90;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 19;
        boostInfo.runeCombinationIndex = new int[] {
            3, 0
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(19);
        boostInfo.price = 140;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Линия\nогня";
        boostInfo.level = 94;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 20;
        boostInfo.runeCombinationIndex = new int[] {
            3, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(20);
        boostInfo.price = 150;
        // The same 15-cell row as the Selective id 12.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(-7, 0), new Vector2(-6, 0), new Vector2(-5, 0), new Vector2(-4, 0),new Vector2(-3, 0),
            new Vector2(-2, 0), new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0),
            new Vector2(3, 0), new Vector2(4, 0), new Vector2(5, 0), new Vector2(6, 0), new Vector2(7, 0),
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Пламенный\nград";
        boostInfo.level = 100;
        boostInfo.boostType = BoostInfo.BoostType.Random;
        boostInfo.boostId = 21;
        boostInfo.runeCombinationIndex = new int[] {
            0, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(21);
        boostInfo.price = 160;
        // The same 15-cell column as the Selective id 10.
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, -7), new Vector2(0, -6), new Vector2(0, -5), new Vector2(0, -4), new Vector2(0, -3),
            new Vector2(0, -2), new Vector2(0, -1), new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 2),
            new Vector2(0, 3), new Vector2(0, 4), new Vector2(0, 5), new Vector2(0, 6), new Vector2(0, 7),
        };
        boostList.Add(boostInfo);
    }


    /// <summary>
    /// Adds the five RandomChange boosts, ids 11, 3, 5, 8 and 16 in that order. Each of them uses
    /// only the single centre offset.
    /// </summary>
    void InitRandomChange() {
        BoostInfo boostInfo = new BoostInfo();
        boostInfo.name = "Ловкий\nхамелеон";
        boostInfo.level = 54;
        boostInfo.boostType = BoostInfo.BoostType.RandomChange;
        boostInfo.boostId = 11;
        boostInfo.runeCombinationIndex = new int[] {
            2, 4
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(11);
        boostInfo.price = 170;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Хамелеон";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.RandomChange;
        boostInfo.boostId = 3;
        boostInfo.runeCombinationIndex = new int[] {
            1, 1
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(3);
        boostInfo.price = 180;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Метаморфоз";
        boostInfo.level = 5;
        boostInfo.boostType = BoostInfo.BoostType.RandomChange;
        boostInfo.boostId = 5;
        boostInfo.runeCombinationIndex = new int[] {
            0, 0
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(5);
        boostInfo.price = 190;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Опасный\nметаморфоз";
        boostInfo.level = 40;
        boostInfo.boostType = BoostInfo.BoostType.RandomChange;
        boostInfo.boostId = 8;
        boostInfo.runeCombinationIndex = new int[] {
            2, 1
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(8);
        boostInfo.price = 200;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);

        boostInfo = new BoostInfo();
        boostInfo.name = "Тройной\nметаморфоз";
        boostInfo.level = 80;
        boostInfo.boostType = BoostInfo.BoostType.RandomChange;
        boostInfo.boostId = 16;
        boostInfo.runeCombinationIndex = new int[] {
            1, 3
        };
        boostInfo.manaCost = GameRules.getBoostManaCost(16);
        boostInfo.price = 210;
        boostInfo.boostFigure = new Vector2[] {
            new Vector2(0, 0)
        };
        boostList.Add(boostInfo);
    }

    /// <summary>
    /// A linear scan over the list that returns the first entry whose boostId matches, or null when
    /// none does, so callers must check the result. BoostInfo is a reference type here, since null
    /// can be returned, so the caller receives the catalogue's own object, and changing its fields
    /// changes it for every later lookup.
    /// </summary>
    public BoostInfo getBoost(int id) {
        for (int i = 0; i < boostList.Count; i++) {
            if (boostList[i].boostId == id)
                return boostList[i];
        }
        return null;
    }
}
