using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ArticleInfoDrawer : AbstractWidget
{
    public UILabel CountLabel { get; set; }
    public uint Id { get; set; }
    public void Initialize(ArticleType a0, uint a1, int a2) { throw new System.NotImplementedException(); }
    public string Name { get; set; }
    public ArticleType Type { get; set; }
}
