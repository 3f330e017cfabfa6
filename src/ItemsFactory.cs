/*
 * Maps item Ids to creators; CreateItemContext returns a new context per call, and unknown or
 * duplicate Ids throw.
 */
using System.Collections.Generic;
public class ItemsFactory
{
	private Dictionary<string, ItemCreator> _creators = new Dictionary<string, ItemCreator>();
	
	public ItemsFactory()
    {
    }

    public void AddCreator(string key, ItemCreator creator)
    {
        _creators.Add(key, creator);
    }

    public ItemContext CreateItemContext(string key)
    {
        return _creators[key].Create();
    }
}
