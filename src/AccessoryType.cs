/*
 * Accessory slots; the first four index equipment arrays, and NoType marks none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AccessoryType
{
	Glass,
	Shoulder,
	Head,
	Hip,
	NoType,
}
