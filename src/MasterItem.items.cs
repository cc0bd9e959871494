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
        object value;
        if (json.TryGetValue("point", out value) && !string.IsNullOrEmpty(value as string))
        {
            Point = float.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (json.TryGetValue("point_type", out value) && !string.IsNullOrEmpty(value as string))
        {
            PointType = (ItemPointType)System.Enum.Parse(typeof(ItemPointType), (string)value);
        }
    }
}
