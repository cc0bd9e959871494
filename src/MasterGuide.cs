/*
 * One help page: the guide character shown, an image name, the message text and nextId, the page
 * that follows it. Blank ids read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ガイド行 (ヘルプの1ページ)
/// </summary>
[Serializable]
public partial class MasterGuide
{
	private uint id;
	private GuideCharacter character;
	private string image;
	private string message;
	private uint nextId;

	public uint Id { get { return id; } }
	public GuideCharacter Character { get { return character; } }
	public string Image { get { return image; } }
	public string Message { get { return message; } }
	public uint NextId { get { return nextId; } }

	public MasterGuide(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "guide_id");
		// A blank character defaults to Wiala.
		character = MasterRow.Enum(json, "character", GuideCharacter.Wiala);
		image = MasterRow.Str(json, "image");
		message = MasterRow.Str(json, "message");
		nextId = MasterRow.UInt(json, "next_id");
	}
}
