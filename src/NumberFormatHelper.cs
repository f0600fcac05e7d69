/*
 * Formats a number with Japanese 10,000-based units by splitting it into four-digit groups from
 * the lowest and dropping zero groups; for example 123450006 becomes 1億2345万6, and 0 becomes "0".
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberFormatHelper {
	public static string toJPNumber(ulong num) {
		string[] tbl = {
			"",
			"万",
			"億",
			"兆",
			"京",
			"垓",
			"𥝱",
			"穣",
			"溝",
			"澗",
			"正",
			"載",
			"極",
			"恒河沙",
			"阿僧祇",
			"那由他",
			"不可思議",
			"無量大数"
		};
		
		string ret = "";
		
		List<int> list = new List<int>();
		while (num > 0) {
			list.Add((int)(num % 10000));
			num /= 10000;
		}
		for (int i=0; i<list.Count; i++) {
			if (list[i] == 0) continue;
			ret = list[i] + tbl[i] + ret;
		}
		if (ret == "") ret = "0";
		
		return ret;
	}
}
