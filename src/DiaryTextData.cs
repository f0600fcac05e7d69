/*
 * Diary text rows loaded from the Master/DiaryTextData JSON resource. MasterByID gives the first
 * row with the id, or null.
 */
using UnityEngine;
using System;
using LitJson;

public class DiaryTextData {
	public int id;
	public string text;
	public int imageNum;

	public static DiaryTextData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<DiaryTextData[]>(Resources.Load<TextAsset>("Master/DiaryTextData").text);
	}

	public static DiaryTextData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}
}
