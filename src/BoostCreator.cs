/*
 * Holds one parsed boost template and returns a new copy per Create call.
 */
using UnityEngine;

public class BoostCreator : ItemCreator
{
	private BoostContext _context;
	
	public BoostCreator(BoostContext context)
	{
		_context = context;
	}
	
    public ItemContext Create()
    {
		return new BoostContext(_context);
    }
}
