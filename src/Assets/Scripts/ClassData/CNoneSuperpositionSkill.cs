/*
 * Serializable skill record tied to a player and character whose total sums every stored value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CNoneSuperpositionSkill
{
	public PlayerCharacter player;
	public Character role;
	public int value;
	public List<int> values = new List<int>();
	public bool isActive;
	public bool isEffShow;

	public int totalValue
	{
		get
		{
			// Example: value 5 with values {2, 3} gives 10, and an empty list gives value alone.
			var total = value;
			foreach (var v in values)
			{
				total += v;
			}
			return total;
		}
	}
}
