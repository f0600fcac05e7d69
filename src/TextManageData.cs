/*
 * Rows keyed by stage, scene and point, carrying start, end, music and image names, from the
 * Master/TextManageData JSON resource. Lookups go by id, or by stage alone or with scene, and
 * return matches in file order. UserData takes its starting textManageProgress from the first
 * stage 1, scene 1 row. gameBg and topImage default to empty.
 */
using UnityEngine;
using System;
using LitJson;

public class TextManageData {
	public int id;
	public int stage;
	public int scene;
	public int point;
	public int start;
	public int end;
	public string bgm;
	public string bgimage;
	public string gameBg = "";
	public string topImage = "";

	public static TextManageData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<TextManageData[]>(Resources.Load<TextAsset>("Master/TextManageData").text);
	}

	public static TextManageData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}

	public static TextManageData[] GetByStageAndScene(int stage, int scene) {
		return Array.FindAll(Masters, m => m.stage == stage && m.scene == scene);
	}

	public static TextManageData[] GetByStage(int stage) {
		return Array.FindAll(Masters, m => m.stage == stage);
	}
}
