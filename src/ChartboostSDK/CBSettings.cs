using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// Which level type variable to use when calling SendLevelComplete.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Highest level user has reached. Int or string param.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		
		/// <summary>
		/// Nth area of game, like a chapter or world. Int or string param.
		/// </summary>
		CURRENT_AREA = 2,
		
		/// <summary>
		/// Character's level, usually in an RPG. Int or string param.
		/// </summary>
		CHARACTER_LEVEL = 3,
		
		/// <summary>
		/// If your game doesn't have levels, call it Stage1, Stage2, Stage3, etc. Param name is "stage", string and number param.
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		
		/// <summary>
		/// Free-form event like "defeatedNemesis", "tutorialFinished", or "outOfLives". Param name is "event", string param.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5,
	}
	
	/// <summary>
	/// Status bar behavior in an Interstitial click landing page.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Top status bar is hidden in web view iOS 7+.
		/// </summary>
		Ignore = 0,
		
		/// <summary>
		/// Back and close buttons and cached age gate web views are below the status bar.
		/// </summary>
		RespectButtons = 1,
		
		/// <summary>
		/// Status bar height is respected everywhere; nothing in web view goes underneath it.
		/// </summary>
		Respect = 2,
	}
	
	/// <summary>
	/// Inteceptor error codes.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// URL is invalid.
		/// </summary>
		UriInvalid = 0,
		
		/// <summary>
		/// URL is not recognized.
		/// </summary>
		UriUnrecognized = 1,
		
		/// <summary>
		/// Age-gated URL is not permitted.
		/// </summary>
		AgeGateFailure = 2,
		
		/// <summary>
		/// Internal error.
		/// </summary>
		Internal = 3,		
	}
}
