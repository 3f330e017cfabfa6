/*
 * Holds one parsed bonus template and returns a new copy per Create call.
 */
using UnityEngine;

public class BonusCreator : ItemCreator
{
	private BonusContext _context;
	
	public BonusCreator(BonusContext context)
	{
		_context = context;
	}
	
    public ItemContext Create()
    {
		return new BonusContext(_context);
    }
}
