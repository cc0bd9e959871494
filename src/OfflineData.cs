using System;
using System.Collections.Generic;
using UnityEngine;

public partial class OfflineData
{
    public static double GetFinishMaxSex { get; set; }
    public static bool IsCheckEnable { get; set; }
    public static bool IsOfflineActive { get; set; }
    public static double LeftFinishSec { get; set; }
    public static List<OfflineData.OfflineInfo> ListALL { get; set; }
    public partial class OfflineInfo
    {
        public int Count { get; set; }
        public DateTime EndDate { get; set; }
        public string GetFinishedTime { get; set; }
        public int Gold { get; set; }
        public int HaveMaterialNum1 { get; set; }
        public int HaveMaterialNum2 { get; set; }
        public uint ID { get; set; }
        public bool IsBuy { get; set; }
        public bool IsHaveMaterialItem1 { get; set; }
        public bool IsHaveMaterialItem2 { get; set; }
        public uint ItemId { get; set; }
        public ArticleType Kind { get; set; }
        public ItemData MaterialItem1 { get; set; }
        public ItemData MaterialItem2 { get; set; }
        public int Minutes { get; set; }
        public string Time { get; set; }
        public string WarningText { get; set; }
        public OfflineInfo(object a0) { throw new System.NotImplementedException(); }
    }
}
