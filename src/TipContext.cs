using UnityEngine;

/// <summary>
/// This class contains information about tip in game.
/// </summary>
public class TipContext : ItemContext
{
    public TipContext()
    {
    }

    /// <summary>
    /// TipCreator uses this copy so each tip is separate from the parsed template.
    /// </summary>
    public TipContext(TipContext context)
        : base(context)
    {
    }
}
