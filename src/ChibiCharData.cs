/*
 * Maps a stage and target to a character id read from the Master/ChibiCharData JSON resource.
 * LoadMasters must run before any lookup.
 */
using UnityEngine;
using System;
using LitJson;

public class ChibiCharData {
	public int id;
	public int stage;
	public int target;
	public int charId;

	public static ChibiCharData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<ChibiCharData[]>(Resources.Load<TextAsset>("Master/ChibiCharData").text);
	}

	public static int GetCharIDByStageAndTarget(int stage, int target) {
		// Takes the first matching row, and no match gives 0. PlayerAction then loads sprites from
		// player_0.
		ChibiCharData data = Array.Find(Masters, m => m.stage == stage && m.target == target);
		return data == null ? 0 : data.charId;
	}
}
