/*
 * Keeps the road map between areas as rows, where the first entry of each row is a hub joined to
 * every later entry. On the first GetAdjoin call the rows become a lookup from each area to its
 * neighbours, with every road added in both directions. That lookup is kept for all later calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 隣り合う場所（道でつながっている場所）。どの道も両方向に通れる </summary>
public static partial class LinkAreaData
{
    /// <summary>
    /// Areas in the same row are not joined to each other unless one is the hub, so area_farm1 and
    /// area_farm2 meet only through area_farmstreet. An area may head one row and sit inside
    /// another.
    /// </summary>
    static readonly AreaName[][] roads = new AreaName[][] {
        new AreaName[] { AreaName.area_trail, AreaName.area_fountain_1_1_1, AreaName.area_farmstreet, AreaName.area_stonebridge, AreaName.area_woodenbridge,
            AreaName.area_library, AreaName.area_tavern1, AreaName.area_school, AreaName.area_castlegarden, AreaName.area_hall,
            AreaName.area_workshop_s, AreaName.area_catacombe, AreaName.area_altar, AreaName.area_pvp_arena },
        new AreaName[] { AreaName.area_farmstreet, AreaName.area_farm1, AreaName.area_farm2, AreaName.area_farm3, AreaName.area_farm4,
            AreaName.area_farm5, AreaName.area_farm6, AreaName.area_farm7, AreaName.area_farm8, AreaName.area_ranch, AreaName.area_ranch2 },
        new AreaName[] { AreaName.area_trail, AreaName.area_fountain_1_1_2, AreaName.area_fountain_1_1_3, AreaName.area_fountain_1_1_4,
            AreaName.area_fountain_1_1_5, AreaName.area_fountain_1_1_6 },
        new AreaName[] { AreaName.area_school, AreaName.area_classroom },
        new AreaName[] { AreaName.area_castlegarden, AreaName.area_thrones, AreaName.area_parliament, AreaName.area_arena1 },
        new AreaName[] { AreaName.area_arena1, AreaName.area_arena2, AreaName.area_arena3 },
        new AreaName[] { AreaName.area_stonebridge, AreaName.area_river_k, AreaName.area_forest1_k, AreaName.area_port1 },
        new AreaName[] { AreaName.area_port1, AreaName.area_port2 },
        new AreaName[] { AreaName.area_port2, AreaName.area_port3 },
        new AreaName[] { AreaName.area_port3, AreaName.area_fomos },
        new AreaName[] { AreaName.area_forest1_k, AreaName.dungeon_challenge1 },
        new AreaName[] { AreaName.dungeon_challenge1, AreaName.dungeon_challenge2 },
        new AreaName[] { AreaName.area_woodenbridge, AreaName.area_mountainpath },
        new AreaName[] { AreaName.area_mountainpath, AreaName.area_river_m, AreaName.area_forest_m, AreaName.area_cave1 },
        new AreaName[] { AreaName.area_cave1, AreaName.area_cave2 },
        new AreaName[] { AreaName.area_cave2, AreaName.area_cave3 },
        new AreaName[] { AreaName.area_forest_m, AreaName.area_forest1_m },
        new AreaName[] { AreaName.area_forest1_m, AreaName.area_forest2_m },
        new AreaName[] { AreaName.area_forest2_m, AreaName.area_forest3_m },
        new AreaName[] { AreaName.area_forest3_m, AreaName.dungeon_challenge3 },
        new AreaName[] { AreaName.dungeon_challenge3, AreaName.dungeon_challenge4 },
    };

    /// <summary>
    /// Null until the first GetAdjoin call builds it.
    /// </summary>
    static Dictionary<AreaName, AreaName[]> adjoin;

    /// <summary> 各行の先頭の場所と残りの場所が隣り合う </summary>
    static Dictionary<AreaName, AreaName[]> build()
    {
        Dictionary<AreaName, List<AreaName>> work = new Dictionary<AreaName, List<AreaName>>();
        // Adds b to a's neighbours once; the Contains test keeps a road listed in several rows
        // from appearing twice.
        Action<AreaName, AreaName> link = (a, b) => {
            if (!work.ContainsKey(a)) { work[a] = new List<AreaName>(); }
            if (!work[a].Contains(b)) { work[a].Add(b); }
        };
        foreach (AreaName[] road in roads) {
            for (int i = 1; i < road.Length; i++) {
                // Both directions are added for each pair, so area_school lists area_classroom and
                // area_classroom lists area_school.
                link(road[0], road[i]);
                // area_farmstreet gets area_trail from the first row, then area_farm1 to
                // area_ranch2 from the second, in that order. area_trail heads two rows and
                // collects the entries of both.
                link(road[i], road[0]);
            }
        }
        Dictionary<AreaName, AreaName[]> dic = new Dictionary<AreaName, AreaName[]>();
        // Each neighbour list keeps the order in which the rows added its areas.
        foreach (var p in work) { dic[p.Key] = p.Value.ToArray(); }
        return dic;
    }

    /// <summary> 隣の場所。つながっていなければ空 </summary>
    public static AreaName[] GetAdjoin(AreaName area)
    {
        if (adjoin == null) { adjoin = build(); }
        AreaName[] list;
        // An area on no road gets a new empty array. A found area gets the cached array itself, so
        // changing that array changes later results.
        return adjoin.TryGetValue(area, out list) ? list : new AreaName[0];
    }
}
