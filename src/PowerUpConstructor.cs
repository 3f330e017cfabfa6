using System.Xml.Serialization;

/// <summary>
/// This class constructs power up contexts.
/// </summary>
public class PowerUpConstructor : ItemsConstructor<PowerUpConstructor, PowerUpContext>
{
    public const string PowerUpListFileName = "GameData/PowerUpList.txt";

    public PowerUpConstructor()
    {
    }

    /// <summary>
    /// Names the power-up list as this constructor's data file.
    /// </summary>
    public override string DataFileName
    {
        get { return PowerUpListFileName; }
    }
}
