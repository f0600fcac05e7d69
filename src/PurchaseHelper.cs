/*
 * Purchase entry points with fixed behaviour. init only sets _init on its first call.
 * ShowItemView, SetItemCount and AddItemCount do nothing, and GetItemCount returns 0 for every
 * key, so callers always see an empty inventory.
 */
using UnityEngine;

public class PurchaseHelper : ScriptableObject
{
    public static bool _init = false;
    
    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void init()
    {
        if (_init) return;
        _init = true;
    }
    
    /// <summary>
    /// Shows the item view.
    /// </summary>
    public static void ShowItemView()
    {
    }
    
    /// <summary>
    /// Gets the item count.
    /// </summary>
    /// <returns>The item count.</returns>
    /// <param name="key">Key.</param>
    public static int GetItemCount(string key)
    {
        return 0;
    }
    
    /// <summary>
    /// Sets the item count.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void SetItemCount(string key, int value)
    {
    }
    
    /// <summary>
    /// Adds the item count.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public static void AddItemCount(string key, int value)
    {
    }
}
