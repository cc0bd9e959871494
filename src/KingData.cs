/*
 * Tracks the king's ID, the successor's ID and whether the coronation is done, and every setter
 * marks the save as changed. Save5792 and Load5792 write and read the three fields in the same
 * order: uint, uint, bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 王と世継ぎ </summary>
public partial class KingData
{
    uint kingId;
    uint successorId;
    bool isCoronation;

    public uint KingId
    {
        get { return kingId; }
        // A new king always starts with the coronation not done.
        set { kingId = value; isCoronation = false; WorldData.SaveData.IsChanged = true; }
    }

    /// <summary> 次の王（王子） </summary>
    public uint SuccessorId
    {
        get { return successorId; }
        set { successorId = value; WorldData.SaveData.IsChanged = true; }
    }

    /// <summary> 戴冠式が済んだか </summary>
    public bool IsCoronation { get { return isCoronation; } }

    public HumanData Data { get { return WorldData.FindLifeHuman(kingId); } }
    public HumanData PrinceData { get { return WorldData.FindLifeHuman(successorId); } }
    /// <summary>
    /// 0 stands for no king, so a player ID of 0 is never treated as the king.
    /// </summary>
    public bool IsKingPC { get { return kingId != 0 && kingId == WorldData.SaveData.PlayerId; } }

    public void CompleteCoronation()
    {
        isCoronation = true;
        WorldData.SaveData.IsChanged = true;
    }

    /// <summary> 王が亡くなった: 世継ぎが王になる（戴冠式はまだ） </summary>
    public void KillKing(HumanData man)
    {
        // Anyone who is not the current king is ignored.
        if (man == null || man.ManId != kingId) { return; }
        // King 12 with successor 34 becomes king 34 with successor 0. With no successor, the king
        // becomes 0.
        kingId = successorId;
        successorId = 0;
        isCoronation = false;
        WorldData.SaveData.IsChanged = true;
    }

    public void Save5792()
    {
        SaveManager.Write(kingId);
        SaveManager.Write(successorId);
        SaveManager.Write(isCoronation);
    }

    public static KingData Load5792()
    {
        // Fields are set directly, so loading does not mark the save as changed.
        KingData k = new KingData();
        k.kingId = SaveManager.ReadUInt();
        k.successorId = SaveManager.ReadUInt();
        k.isCoronation = SaveManager.ReadBool();
        return k;
    }
}
