/*
 * Serializable channel record holding a list of items kept unique by amount.
 */
using System;
using System.Collections.Generic;

[SerializableAttribute]
public class BomMauChanelInfo
{

	public List<BomMauItemEntity> _bommauItems;

	public BomMauChanelInfo ()
	{
		_bommauItems = new List<BomMauItemEntity> ();
	}

	public int ChanelId {
		get;
		set;
	}

	public string ChanelName {
		get;
		set;
	}

	public string DisplayName {
		get;
		set;
	}

	public List<BomMauItemEntity> BomMauItems {
		get {
			return _bommauItems;
		}
	}

	public void AddBomMauItem (BomMauItemEntity item)
	{
		if (_bommauItems == null) {
			_bommauItems = new List<BomMauItemEntity> ();
		}
		// The first item with a given amount wins: adding amounts 100, 200, 100 keeps two items.
		BomMauItemEntity find = _bommauItems.Find (x => x.amount == item.amount);
		if (find == null) {
			_bommauItems.Add (item);
		}
	}
}
