/*
 * Lazily created store of boost contexts, filled by the base constructor from the boosts data
 * file.
 */
using UnityEngine;

public class BoostConstructor : ItemsConstructor<BoostConstructor, BoostContext>
{
	public const string BoostListFileName = "GameData/Boosts.txt";
	
	public BoostConstructor()
		: base()
	{
	}
	
	public override string DataFileName
	{
		get
		{
			return BoostListFileName;
		}
	}
}
