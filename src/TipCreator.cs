/// <summary>
/// Each Create call returns a new TipContext copied from the stored one.
/// </summary>
public class TipCreator : ItemCreator
{
    private TipContext _context;

    public TipCreator(TipContext context)
    {
        _context = context;
    }

    public ItemContext Create()
    {
        return new TipContext(_context);
    }
}
