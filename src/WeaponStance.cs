/// <summary>
/// 武器の持ち方
/// </summary>
public enum WeaponStance
{
    None,
    OneHand,
    TwoHand,
    DuelWield,
}
