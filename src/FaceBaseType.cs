/*
 * Enum of face bases; None is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>顔の土台</summary>
public enum FaceBaseType
{
	None,
	Human,
	Baby,
}
