/*
 * Lists the groups a title can belong to, with Unknown as its own member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>称号のグループ</summary>
public enum TitleGroup
{
	Fight,
	Temple,
	Job,
	Other,
	Unknown,
}
