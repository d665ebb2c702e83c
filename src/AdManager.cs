/*
 * Holds the ordered list of adverts from the server and a shared index that cycles through it.
 * LoadAdvertList rebuilds the list from a JSON array. MoveToNextAdIndex advances the index and
 * wraps it back to 0 once it passes the end.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class Advert
{
	public int Index;
	public int Id;
	public string Type;
	public string Category;
}

public class CustomAd : Advert
{
	public string Name;
	public string FilePathURL;
	public string RedirectURL;
	public bool Status;
	public string CreatedDate;
	public string ModifiedDate;
}

public class AdManager
{
	/// <summary>
	/// Null until LoadAdvertList runs, and ResetAdIndexIfRequired reads Count, so it needs a loaded
	/// list.
	/// </summary>
	public static List<Advert> AdvertList = null;

	public static int CurrentAdIndex;

	public Advert AdToDisplay;

	public static void LoadAdvertList(string AdOrderJSONString)
	{
		AdvertList = new List<Advert> ();
		AdvertList.Clear ();
		var JSON = JSONNode.Parse (AdOrderJSONString);
		var AdItems = JSON.AsArray;
		foreach (JSONNode AdItem in AdItems)
		{
			Advert ad = new Advert();
			// Entries stay in array order; the server's order number is stored but not used for
			// sorting.
			ad.Index = int.Parse(AdItem["advertisement_order"]);
			ad.Id = int.Parse(AdItem["advertisement_id"]);
			ad.Type = AdItem["advertisement_type"];
			ad.Category = AdItem["advertisement_category"];
			AdvertList.Add(ad);
		}
	}

	public static void ResetAdIndexIfRequired()
	{
		// With 3 adverts, index 3 wraps to 0; with an empty list, the index stays 0.
		if(CurrentAdIndex>=AdvertList.Count)
		{
			CurrentAdIndex = 0;
		}
	}

	public static void MoveToNextAdIndex()
	{
		CurrentAdIndex++;
		ResetAdIndexIfRequired ();
	}



}
