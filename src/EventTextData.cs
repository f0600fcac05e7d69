/*
 * Event text rows loaded from the Master/EventTextData JSON resource. Each row records its
 * position in the array, so GetNext follows file order rather than id order. LoadMasters also
 * turns each row's faces pairs into the faceList dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class EventTextData {
	public int id;
	public int scriptId;
	public string eventText = "";
	public int eventTalker;
	public int speechBalloon;
	public int balloonColor;
	public int[][] faces;
	public Dictionary<int, int> faceList;
	int index;

	public static EventTextData[] Masters;

	public static void LoadMasters() {
		Masters = JsonMapper.ToObject<EventTextData[]>(Resources.Load<TextAsset>("Master/EventTextData").text);
		for (int i = 0; i < Masters.Length; i++) {
			Masters[i].index = i;
			// Rows without faces keep faceList null, so readers must check it.
			if (Masters[i].faces == null) continue;
			Masters[i].faceList = new Dictionary<int, int>();
			foreach (int[] face in Masters[i].faces) {
				// Each pair is key then value, and a repeated key keeps the later value:
				// [[1,3],[1,5]] gives faceList[1] = 5. A pair with fewer than two numbers throws
				// here.
				Masters[i].faceList[face[0]] = face[1];
			}
		}
	}

	public static EventTextData MasterByID(int id) {
		return Array.Find(Masters, m => m.id == id);
	}

	/// <summary>
	/// Returns the row after this one in the loaded array, or null for the last row.
	/// </summary>
	public EventTextData GetNext() {
		return index + 1 < Masters.Length ? Masters[index + 1] : null;
	}
}
