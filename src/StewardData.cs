using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>酒場・図書館の支配人</summary>
public partial class StewardData : AnimalData
{
	public enum Group
	{
		Tavern,
		Library,
	}

	private Group company;

	public StewardData(Group company)
	{
		this.company = company;
	}

	public Group Company { get { return company; } }

	public override string Name { get { return company.ToString(); } }
}
