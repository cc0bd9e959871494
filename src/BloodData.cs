using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BloodData
{
    public static BloodData.Relation GetRelation(ProfileData a0, ProfileData a1) { throw new System.NotImplementedException(); }
    public static bool TestSpeakFamily(HumanData a0, HumanData a1) { throw new System.NotImplementedException(); }
    public enum Relation
    {
        Unknown,
        GrandFather,
        GrandMother,
        Father,
        Mother,
        FatherInLaw,
        MotherInLaw,
        Daughter,
        Son,
        Child,
        OldestSister,
        LittleSister,
        OldestBrother,
        LittleBrother,
        GrandmotherInLaw,
    }
}
