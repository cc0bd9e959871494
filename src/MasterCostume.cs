using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterCostume
{
    public static FaceBaseType CostumeTargetToFaceBaseType(object a0) { throw new System.NotImplementedException(); }
    public static FacePartsType CostumeTargetToFacePartsType(object a0) { throw new System.NotImplementedException(); }
    public static MasterCostume CvtItem2Costume(uint a0, bool a1) { throw new System.NotImplementedException(); }
    public uint Id { get; set; }
    public bool IsBaby { get; set; }
    public bool IsHuman { get; set; }
    public bool IsImu { get; set; }
    public HumanData.Group Licence { get; set; }
    public int Period { get; set; }
    public object Target { get; set; }
    public MasterCostume(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
