/*
 * Shop asset listing the items offered plus the burning roll trinket used for events.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopConfigSO : ScriptableObject
{
	[Header("Items")]
	[SerializeField]
	public List<ItemSO> items;

	[Header("Event trinkets")]
	public BurningRollTrinketSO burningRollTrinket;
}
