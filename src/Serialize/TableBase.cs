/*
 * Keeps key-value pairs as a serialized list that Unity can show and save, and builds a Dictionary
 * from that list the first time GetTable is called. Later calls return the same dictionary, so
 * list changes made after that first call are not seen through GetTable. GetList returns the list
 * as stored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Serialize {
	/// <summary>
	/// キーバリューの型付リスト
	/// </summary>
	/// <typeparam name="Type">KeyAndValueを継承したクラス名</typeparam>
	[System.Serializable]
	public class TableBase<TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue>{

		/// <summary>
		/// キーバリューの型付リスト
		/// </summary>
		[SerializeField]	
		List<Type> list;

		Dictionary<TKey, TValue> table;

		/// <summary>
		/// SerializeFieldをもとにDictionaryを作成
		/// </summary>
		public Dictionary<TKey, TValue> GetTable() {
			// The dictionary is built lazily and cached; a null list makes the foreach in
			// ConvertListToDictionary throw.
			if (table == null) {
				table = ConvertListToDictionary(list);
			}
			return table;
		}

		/// <summary>
		/// inspecterに表示されている値を取得します.
		/// テキスト出力の時に使用します.
		/// </summary>
		public List<Type> GetList() {
			return list;
		}

		/// <summary>
		/// ListをDictionaryに変換
		/// </summary>
		static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> list) {
			var dictionary = new Dictionary<TKey, TValue>();
			foreach (KeyAndValue<TKey, TValue> param in list) {
				// Dictionary.Add throws ArgumentException on a repeated key, so keys in the list
				// must be unique.
				dictionary.Add(param.Key, param.Value);
			}
			return dictionary;
		}
	}

	/// <summary>
	/// Key-Value
	/// </summary>
	[System.Serializable]
	public class KeyAndValue<TKey, TValue> {

		public TKey Key;
		public TValue Value;

		public KeyAndValue(TKey key, TValue value) {
			Key = key; Value = value;
		}
		public KeyAndValue(KeyValuePair<TKey, TValue> pair) {
			Key = pair.Key; Value = pair.Value;
		}
	}
}
