/*
 * Parses brace-delimited text into a Hashtable of string keys and values.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// HashtableHelper.
/// Hastable用のヘルパークラス
/// </summary>
public class HashtableHelper : ScriptableObject {
    
    /// <summary>
    /// Parses the str to table.
    /// 文字列をObjectデータに変換する。
    /// </summary>
    /// <returns>The str to table.</returns>
    /// <param name="text">Text.</param>
    /// <param name="delimline">Is delim line.</param>
    /// <param name="delimval">Is delim val.</param>
    public static Hashtable ParseStrToTable(string text, char delimline = '}', char delimval = '{') 
    {
        Hashtable table = new Hashtable();
        
        // Line breaks and tabs are stripped first, so an entry may span several lines.
        text = text.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
        string[] lines = text.Split(delimline);
        if (lines.Length == 0) return table;
        
        foreach (string line in lines) {
            string[] values = line.Split(delimval);
            // Pieces that do not split into exactly two parts are skipped, and a repeated key
            // keeps its last value; for example A{1}B{2} yields A mapped to 1 and B mapped to 2.
            if (values.Length == 2) {
                table[values[0]] = values[1];
            }
        }
        
        return table;
    }
}
