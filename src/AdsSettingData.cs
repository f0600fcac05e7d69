/*
 * Holds an ad-setting list fetched as JSON over HTTP, with TimeHelper.TickSec() appended as the
 * query, and picks an id from it by weight. loadFromWWW is a coroutine. When the request succeeds,
 * it replaces Masters with the parsed array. On failure it logs the error and leaves Masters as it
 * was. MasterByID and RefreshMovieKind both read that array and cope with it still being null.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class AdsSettingData {
	public int id;
	public int weight;

	public static AdsSettingData[] Masters;
	static int refreshCount;

	public static IEnumerator loadFromWWW() {
		WWW www = new WWW("http://ads.example/res/gkgirl/AdsSetting.txt?" + TimeHelper.TickSec());
		yield return www;
		if (www.error == null) {
			Masters = JsonMapper.ToObject<AdsSettingData[]>(www.text);
		} else {
			Debug.Log(www.error);
		}
	}

	public static AdsSettingData MasterByID(int id) {
		if (Masters == null) return null;
		return Array.Find(Masters, m => m.id == id);
	}

	public static int RefreshMovieKind() {
		int total = 0;
		if (Masters != null) {
			foreach (AdsSettingData data in Masters) total += data.weight;
		}
		if (total <= 0) return 0;
		// Weighted round robin over a shared counter. With weights id 0 → 2 and id 1 → 1, the
		// total is 3: counts 0 and 1 give id 0, count 2 gives id 1, and count 3 starts over. A
		// null list, or a weight sum of zero or less, returns 0 without advancing the counter.
		int slot = refreshCount++ % total;
		foreach (AdsSettingData data in Masters) {
			if (slot < data.weight) return data.id;
			slot -= data.weight;
		}
		return 0;
	}
}
