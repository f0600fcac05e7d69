/*
 * Story script commands loaded from the Master/StoryScriptData JSON resource. Each row records its
 * array position, so GetNext steps through the script in file order and gives null after the last
 * row. MasterByID finds an entry point by id. comebackSkip stays empty when the JSON omits it.
 */
using UnityEngine;
using System;
using LitJson;

public class StoryScriptData {
	public int id;
	public string command;
	public string pos;
	public float offset;
	public float time;
	public int target;
	public string comebackSkip = "";
	public string param1;
	public string param2;
	public string param3;
	int index;

	public static StoryScriptData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<StoryScriptData[]>(Resources.Load<TextAsset>("Master/StoryScriptData").text);
		for (int i = 0; i < Masters.Length; i++) {
			Masters[i].index = i;
		}
	}

	public static StoryScriptData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}

	public StoryScriptData GetNext() {
		return index + 1 < Masters.Length ? Masters[index + 1] : null;
	}
}
