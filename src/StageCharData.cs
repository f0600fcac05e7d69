/*
 * Stage character rows from the Master/StageCharData JSON resource. GetByStage returns every row
 * for a stage, empty when none. GetCharId returns the whole first row for a stage and target, not
 * just its charId, or null.
 */
using UnityEngine;
using System;
using LitJson;

public class StageCharData {
	public int id;
	public int stage;
	public int target;
	public int charId;

	public static StageCharData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<StageCharData[]>(Resources.Load<TextAsset>("Master/StageCharData").text);
	}

	public static StageCharData[] GetByStage(int stage) {
		return Array.FindAll(Masters, m => m.stage == stage);
	}

	public static StageCharData GetCharId(int stage, int target) {
		return Array.Find(Masters, m => m.stage == stage && m.target == target);
	}
}
