/*
 * Serializable holder for one integer item id.
 */
using System;

[SerializableAttribute]
public class BMConfigItem
{
	public BMConfigItem ()
	{

	}

	public int ItemId {
		get;
		set;
	}
}
