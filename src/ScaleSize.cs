/*
 * Three sizes declared in the order S, M, L, valued 0, 1 and 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ScaleSize
{
	S,
	M,
	L,
}
