/*
 * Start and end coordinates per stage and target, read from the Master/InitPositionData JSON
 * resource. GetPlayerPosition looks up target 0 and GetFriendPosition target 1; each returns the
 * first match or null. GetMobPosition returns every target 2 row in file order, or an empty array.
 */
using UnityEngine;
using System;
using LitJson;

public class InitPositionData {
	public int id;
	public int stage;
	public int target;
	public double fromX;
	public double fromY;
	public double toX;
	public double toY;
	public int turn;
	public int enemyType;

	public static InitPositionData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<InitPositionData[]>(Resources.Load<TextAsset>("Master/InitPositionData").text);
	}

	public static InitPositionData GetPlayerPosition(int stage) {
		return Array.Find(Masters, m => m.stage == stage && m.target == 0);
	}

	public static InitPositionData GetFriendPosition(int stage) {
		return Array.Find(Masters, m => m.stage == stage && m.target == 1);
	}

	public static InitPositionData[] GetMobPosition(int stage) {
		return Array.FindAll(Masters, m => m.stage == stage && m.target == 2);
	}
}
