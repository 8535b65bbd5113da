/*
 * Item asset typed as Trinket that generates a plain Trinket unless a subclass overrides it.
 */
using UnityEngine;

public class TrinketSO : ItemSO
{
	public override ItemType Type { get { return ItemType.Trinket; } }

	public override Item GenerateData()
	{
		return new Trinket(this);
	}
}
