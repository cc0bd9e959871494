using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ArticleData
{
    public ArticleData(ArticleType a0, uint a1, int a2) { throw new System.NotImplementedException(); }
    public ArticleData(ArticleType a0, uint a1) { throw new System.NotImplementedException(); }
}
