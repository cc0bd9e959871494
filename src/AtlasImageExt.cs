public static class AtlasImageExt
{
	/// <summary>
	/// The sprite name; None has no sprite.
	/// </summary>
	public static string GetName(this AtlasImage self)
	{
		return self == AtlasImage.None ? null : self.ToString();
	}
}
