/*
 * Holds one parsed body template and returns a new copy on each Create call.
 */
using UnityEngine;

public class BodyCreator : ItemCreator
{
	private BodyContext _context;
	
	public BodyCreator(BodyContext context)
	{
		_context = context;
	}
	
    public ItemContext Create()
    {
		return new BodyContext(_context);
    }
}
