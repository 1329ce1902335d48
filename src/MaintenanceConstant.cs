/*
 * Holds a process-wide maintenance flag and countdown in static fields behind plain get/set
 * properties. They start as false and 0, and no validation or unit is applied here.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;

public class MaintenanceConstant
{
	private static bool isMaintenance = false;
	private static long timeCountDown = 0;

	public static bool IsMaintenance
	{
		get
		{
			return isMaintenance;
		}

		set
		{
			isMaintenance = value;
		}
	}

	public static long TimeCountDown
	{
		get
		{
			return timeCountDown;
		}

		set
		{
			timeCountDown = value;
		}
	}
}
