/*
 * Serializes objects to MessagePack bytes with ObjectPacker and stores them as files under
 * Application.persistentDataPath. Save packs and writes in one step and replaces any existing
 * file. Load reads the file back and unpacks it into the requested type, returning null when the
 * file is absent. The path argument is relative and is joined to the data folder with a slash.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using MsgPack;
using System;

/// <summary>
/// MsgPackHelper.
/// TripleDESを利用したMsgPackのヘルパークラス
/// </summary>

public class MsgPackHelper
{
	/// <summary>
	/// The DES key.
	/// </summary>
	private static byte[] DesKey;
	
	/// <summary>
	/// The DES IV.
	/// </summary>
	private static byte[] DesIV;
	
	static MsgPackHelper()
	{
        var tdes = new TripleDESCryptoServiceProvider();

		DesKey = tdes.Key;
		DesIV  = tdes.IV;
	}

	/// <summary>
	/// Pack the specified object.
	/// Objectをパック化する。
	/// </summary>
	/// <param name="value">Value.</param>
	public static byte[] Pack(object value) {
		ObjectPacker packer = new ObjectPacker ();
		return packer.Pack (value);
	}

	/// <summary>
	/// Save the specified file.
	/// ファイル保存
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="value">Value.</param>
	public static void Save(string path, object value) 
	{
		// WriteAllBytes replaces the whole file, and any exception from packing or writing passes
		// to the caller.
		byte[] bytes = Pack(value);

		// 指定したファイルに保存
		File.WriteAllBytes(Application.persistentDataPath + "/" + path, bytes);
		Debug.Log ("Saved MsgPack " + Application.persistentDataPath + "/" + path);
	}

	// Unpack the specified bytes and type.
	/// <summary>
	/// Uns the pack.
	/// </summary>
	/// <returns>The pack.</returns>
	/// <param name="bytes">Bytes.</param>
	/// <param name="type">Type.</param>
	public static object UnPack(byte[] bytes, Type type) 
	{
		ObjectPacker packer = new ObjectPacker ();
		return packer.Unpack (type, bytes);
	}
	
	/// <summary>
	/// Load the specified path and type.
	/// ファイルデータを読み込む。
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="type">Type.</param>
	public static object Load(string path, Type type) 
	{
		// 指定したファイルを開く
		if (!File.Exists(Application.persistentDataPath + "/" + path)) {
			// A missing file is reported as null rather than as an exception, so callers must
			// treat null as meaning no saved data.
			return null;
		}
		
		// 指定したファイルを開く
		byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + path);
		Debug.Log ("Loaded MsgPack " + Application.persistentDataPath + "/" + path);
		
		// type must match the type that was saved, because unpacking is driven by it.
		return UnPack(bytes, type);
	}
}
