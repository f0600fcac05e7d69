/*
 * Id-to-text rows from the Master/TextData JSON resource. After LoadMasters, MasterByID returns
 * the first match, or null.
 */
using UnityEngine;
using System;
using LitJson;

public class TextData {
	public int id;
	public string text;

	public static TextData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<TextData[]>(Resources.Load<TextAsset>("Master/TextData").text);
	}

	public static TextData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}
}
