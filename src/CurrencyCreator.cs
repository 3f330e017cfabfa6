/*
 * Holds one parsed currency template and returns a new copy per Create call.
 */
using UnityEngine;

public class CurrencyCreator : ItemCreator
{
	private CurrencyContext _context;
	
	public CurrencyCreator(CurrencyContext context)
	{
		_context = context;
	}
	
    public ItemContext Create()
    {
		return new CurrencyContext(_context);
    }
}
