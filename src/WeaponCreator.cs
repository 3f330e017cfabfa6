/// <summary>
/// Each Create returns a new copy of the parsed template, and every copy shares its Skins list.
/// </summary>
public class WeaponCreator : ItemCreator
{
	private WeaponContext _context;
	
	public WeaponCreator(WeaponContext context)
	{
		_context = context;
	}
	
	public ItemContext Create()
	{
		return new WeaponContext(_context);
	}
}
