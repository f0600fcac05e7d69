/*
 * String utilities: an MD5 digest as hex text, UTF-8 Base64 encoding in both directions, and
 * replacement of colons with line breaks.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class StringHelper : ScriptableObject {
	
	/// <summary>
	/// Md5 this instance.
	/// </summary>
	public static string MD5(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash( bytes );
		string hashString = "";
		
        for (int i = 0; i < hashBytes.Length; i++) {
            // Each byte becomes two lowercase hex digits with a leading zero where needed; for
            // example 10 becomes 0a, so the 16-byte digest gives 32 characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Base64Encode the specified str.
	/// </summary>
	/// <param name="str">String.</param>
	public static string ToBase64(string str)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
		return System.Convert.ToBase64String(bytes);
	}
	
	/// <summary>
	/// Froms the base64.
	/// </summary>
	/// <returns>The base64.</returns>
	/// <param name="str">String.</param>
	public static string FromBase64(string str)
	{
		// Throws FormatException when str is not valid Base64.
		byte[] bytes = System.Convert.FromBase64String(str);
		return System.Text.Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// repされた文字列を改行文字に変換する
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="str">String.</param>
	public static string RepString(string str){
		// Every colon becomes a CR LF pair, so a:b becomes a, a line break, and then b.
		return str.Replace (":","\r\n");
	}
	
}
