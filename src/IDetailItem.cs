/// <summary>
/// A row of the pack details popup showing one included item.
/// </summary>
public interface IDetailItem
{
}
