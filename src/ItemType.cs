using System;
using System.Collections.Generic;
using UnityEngine;

public enum ItemType
{
    BusinessAcumen,
    BoostJobPoint,
    Barber,
    Personality,
    Costume,
    FatigueRecovery,
    Accessory,
    FishingBait,
    MoveSpeed,
    CharacterSlot,
    Amulet,
    Trap,
    EnemyAvoid,
    TrapAvoid,
    StatusBoost,
    ExpBoost,
    SpecializeOneHand,
    SpecializeTwoHand,
    SpecializeDuelWield,
    Defense,
    Dye,
    Perfume,
    Toy,
    Skip,
    Summons,
    Food,
    Seed,
    Annihilation,
}
