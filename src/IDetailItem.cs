/// <summary>
/// A row of the pack details popup showing one included item.
/// </summary>
public interface IDetailItem
{
	void Init(IncludedInPackContext context);
	void OnItemClick();
	void Select(bool active);
}
