/*
 * Same behaviour as FleetParts, but picks its sprites starting from index 28.
 */
using UnityEngine;

//艦隊インベーダーの背面パーツ
public class FleetPartsBack : FleetParts
{
	protected override int SpriteStart()
	{
		return 28;
	}
}
