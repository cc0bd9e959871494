/*
 * Enum of date purposes; None, the only value, is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>デートの目的</summary>
public enum DateType
{
	None,
}
