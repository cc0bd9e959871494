using System.Collections.Generic;

public static partial class Master
{
    /// <summary>調合レシピの全レコード（AddItemFusionRecord が足していく）</summary>
    public static List<MasterItemFusion> ItemFusion { get; set; }
}
