/// <summary>
/// 武器属性
/// </summary>
public enum WeaponAttribute
{
    None,
    Slash,
    Blow,
    Shoot,
}
