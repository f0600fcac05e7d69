/*
 * Ad entries looked up by array position rather than by a field. A null list, or an id outside 0
 * to Length-1, gives null.
 */
using System;

public class ZenrotroAdData {
	public int AndroidEnable;
	public string ImageURL;
	public string AppURL;

	public static ZenrotroAdData[] Masters;

	public static ZenrotroAdData MasterByID(int id) {
		if (Masters == null || id < 0 || id >= Masters.Length) return null;
		return Masters[id];
	}
}
