using System.Collections.Generic;

public partial class MasterItemFusion
{
    /// <summary>調合する場所（列 place）</summary>
    public FusionPlace Place { get; private set; }

    /// <summary>
    /// Reads the place column of a fusion row; the row constructor calls it.
    /// </summary>
    internal void ReadPlaceColumn(Dictionary<string, object> json)
    {
        Place = MasterRow.Enum(json, "place", FusionPlace.Kitchen);
    }
}
