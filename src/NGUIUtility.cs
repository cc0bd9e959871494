using UnityEngine;

public static class NGUIUtility
{
	/// <summary>
	/// Tints the button on obj (and, with children, every button below it) by colouring the
	/// widget each button sits on.
	/// </summary>
	public static void UIButtonChangeColor(GameObject obj, Color color, bool children = true)
	{
		UIButton[] buttons = children ? obj.GetComponentsInChildren<UIButton>() : new UIButton[] { obj.GetComponent<UIButton>() };
		foreach (UIButton button in buttons)
		{
			UIWidget widget = button.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = color;
			}
		}
	}

	public static void UIButtonSetEnabled(UIButton button, bool enabled)
	{
		button.isEnabled = enabled;
	}
}
