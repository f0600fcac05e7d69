using UnityEngine;

/// <summary>
/// AdHelper.
/// </summary>

public class AdHelper : ScriptableObject
{
	/// <summary>
	/// Inits the I mobile interstatial.
	/// </summary>
	public static void InitIMobileInterstatial()
	{
	}

	/// <summary>
	/// Starts the I mobile interstatial.
	/// </summary>
	public static void StartIMobileInterstatial()
	{
	}

	/// <summary>
	/// Stops the I mobile interstatial.
	/// </summary>
	public static void StopIMobileInterstatial()
	{
	}
	
	/// <summary>
	/// Inits the gamefeat icon.
	/// </summary>
	public static void InitGamefeatIcon()
	{
	}
	
	/// <summary>
	/// Adds the gamefeat icon.
	/// </summary>
	public static void AddGamefeatIcon()
	{
	}
	
	/// <summary>
	/// Starts the gamefeat icon.
	/// </summary>
	public static void StartGamefeatIcon()
	{
	}
	
	/// <summary>
	/// Stops the gamefeat icon.
	/// </summary>
	public static void StopGamefeatIcon()
	{
	}
	
	/// <summary>
	/// Starts the gamefeat wall.
	/// </summary>
	public static void StartGamefeatWall()
	{
	}
	
	/// <summary>
	/// Inits the gamefeat interstatial.
	/// </summary>
	public static void InitGamefeatInterstatial()
	{
	}
	
	/// <summary>
	/// Starts the gamefeat interstatial.
	/// </summary>
	public static void StartGamefeatInterstatial()
	{
	}
	
	/// <summary>
	/// Stops the gamefeat interstatial.
	/// </summary>
	public static void StopGamefeatInterstatial()
	{
	}
}
