/// <summary>
/// ガイド役のキャラクター
/// </summary>
public enum GuideCharacter
{
    None,
    Wiala,
}
