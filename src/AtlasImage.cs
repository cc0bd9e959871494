/// <summary>
/// Sprites of the common UI atlas; the name of a value is its sprite name.
/// </summary>
public enum AtlasImage
{
	None,
	button_foot_green,
	button_foot_red,
	break_mark,
	counter_mark,
	critical_mark,
	miss_mark,
	icon_skill_long,
	icon_skill_middle,
	icon_skill_short,
	icon_skill_multi,
	icon_skill_single,
}
