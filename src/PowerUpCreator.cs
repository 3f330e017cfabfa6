/// <summary>
/// This class is necessary for creating power up Context.
/// </summary>
public class PowerUpCreator : ItemCreator
{
    private PowerUpContext _context;

    public PowerUpCreator(PowerUpContext context)
    {
        _context = context;
    }

    /// <summary>
    /// Returns a fresh copy on each call, so the parsed template is never handed out.
    /// </summary>
    public ItemContext Create()
    {
        return new PowerUpContext(_context);
    }
}
