using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The disasters panel of the city store. LoadDisasters reads which disasters the player owns,
/// kept in PlayerPrefs as a comma separated list of names.
/// </summary>
public class NewCityStorePanelDisasters
{
	public static List<string> OwnedDisasters = new List<string>();

	public static void LoadDisasters()
	{
		OwnedDisasters.Clear();
		foreach(string name in PlayerPrefs.GetString("_city_store_disasters_", "").Split(','))
		{
			if(name.Length > 0)
				OwnedDisasters.Add(name);
		}
	}
}
