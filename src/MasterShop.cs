using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterShop
{
    public uint ArticleId { get; set; }
    public ArticleType ArticleType { get; set; }
    public uint BonusLotteryId { get; set; }
    public int CountryLevel { get; set; }
    public CurrencyUnit Currency { get; set; }
    public DateTime EndDate { get; set; }
    public uint FinishedQuestId { get; set; }
    public bool IsEnableBonus { get; set; }
    public bool IsItem { get; set; }
    public MasterItem Item { get; set; }
    public ShopLicense License { get; set; }
    public uint MaterialItemId_1 { get; set; }
    public uint MaterialItemId_2 { get; set; }
    public int MaterialNum_1 { get; set; }
    public int MaterialNum_2 { get; set; }
    public int Num { get; set; }
    public int Price { get; set; }
    public RealRange Range { get; set; }
    public GameDate.Season Season { get; set; }
    public int Tab { get; set; }
    public MasterWeapon Weapon { get; set; }
    public MasterShop(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
