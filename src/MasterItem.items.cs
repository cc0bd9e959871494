using System.Collections.Generic;

public partial class MasterItem
{
    /// <summary>1個あたりの納品ポイント（列 point）</summary>
    public float Point { get; private set; }
    /// <summary>納品先（列 point_type: Amber / Delivery）</summary>
    public ItemPointType PointType { get; private set; }

    /// <summary>
    /// Reads the delivery columns of an item row; the row constructor calls it.
    /// </summary>
    internal void ReadPointColumns(Dictionary<string, object> json)
    {
        Point = MasterRow.Float(json, "point");
        PointType = MasterRow.Enum(json, "point_type", ItemPointType.None);
    }
}
