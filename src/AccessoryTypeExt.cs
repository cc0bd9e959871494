/*
 * Lists the four wearable slots in enum order; its length sizes AccessoryData's equipment array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class AccessoryTypeExt
{
	private static readonly AccessoryType[] types = { AccessoryType.Glass, AccessoryType.Shoulder, AccessoryType.Head, AccessoryType.Hip };

	/// <summary>装着できる部位（NoType を除く）</summary>
	public static AccessoryType[] Types { get { return types; } }
}
