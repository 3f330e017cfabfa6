/// <summary>
/// Plain data holder for one achievement rule read from the database, and ToString lists every
/// field for logging.
/// </summary>
public class Achievement {
    public string ID;
    public string Name;
    public string Description;
    public string Type;
    public string Value;

    public override string ToString() {
        return string.Format("[Achievement] Message:{0} Description: {1} Type: {2} Value: {3} ID: {4}",
            Name, Description, Type, Value, ID);
    }
}
