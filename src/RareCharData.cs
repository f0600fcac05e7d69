/*
 * Rare character rows from the Master/RareCharData JSON resource. MasterByID gives the first row
 * with the id, or null. GetByRare gives every row with that rare value in file order, or an empty
 * array.
 */
using UnityEngine;
using System;
using LitJson;

public class RareCharData {
	public int id;
	public string name;
	public string subName;
	public string text;
	public int rare;
	public int turnFix;

	public static RareCharData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<RareCharData[]>(Resources.Load<TextAsset>("Master/RareCharData").text);
	}

	public static RareCharData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}

	public static RareCharData[] GetByRare(int rare) {
		return Array.FindAll(Masters, m => m.rare == rare);
	}
}
