/*
 * Enum of face part ages; None is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>顔のパーツの年齢</summary>
public enum FacePartsType
{
	None,
	Adult,
	Child,
	Baby,
}
