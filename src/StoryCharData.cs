/*
 * Story character rows from the Master/StoryCharData JSON resource, found by id. UserData sizes
 * its gotStoryChar array by this table's row count.
 */
using UnityEngine;
using System;
using LitJson;

public class StoryCharData {
	public int id;
	public int stage;
	public string name;
	public string subName;
	public string text;
	public int image;
	public int rare;

	public static StoryCharData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<StoryCharData[]>(Resources.Load<TextAsset>("Master/StoryCharData").text);
	}

	public static StoryCharData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}
}
