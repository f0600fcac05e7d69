/*
 * Stage rows with clear point, name, description and share text, from the Master/StageData JSON
 * resource. LoadMasters must run before MasterByID, which returns the first row with the id, or
 * null.
 */
using UnityEngine;
using System;
using LitJson;

public class StageData {
	public int id;
	public int clearpoint;
	public string name;
	public string description;
	public string shareText;

	public static StageData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<StageData[]>(Resources.Load<TextAsset>("Master/StageData").text);
	}

	public static StageData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}
}
