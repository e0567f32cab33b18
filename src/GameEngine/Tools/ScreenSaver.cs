/*
 * Pressing P saves a PNG screenshot into a Screens folder beside Assets, named by screen size and
 * file time.
 */
using UnityEngine;
using System;
using System.IO;

namespace GameEngine.Tools
{
	public class ScreenSaver : MonoBehaviour
	{
		public void SaveScreen()
		{
			string timestamp = Screen.width +"x"+ Screen.height +"_"+ DateTime.Now.ToFileTime();
			
			// Dropping the last six characters strips "Assets" from dataPath, leaving its parent
			// folder with a trailing slash.
			if (!Directory.Exists(Application.dataPath.Remove(Application.dataPath.Length - 6, 6) + "Screens"))
			{
				Directory.CreateDirectory(Application.dataPath.Remove(Application.dataPath.Length - 6, 6) + "Screens");
			}
			
			Application.CaptureScreenshot(Application.dataPath.Remove(Application.dataPath.Length -6, 6) + "Screens/screen_" + timestamp + ".png");
		}
		public void Update()
		{
			if(Input.GetKeyDown(KeyCode.P))	SaveScreen();
		}
	}
}
