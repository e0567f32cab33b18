/*
 * A persistent singleton that batches PlayerPrefs.Save calls. Setting IsChange creates the saver
 * object if needed. A coroutine then saves at most once per SAVE_DELAY seconds while the flag is
 * set, and OnDestroy saves unconditionally.
 */
using UnityEngine;

namespace GameEngine.DataBase.UnityPlayerPrefs.Providers
{
	public class UnityPlayerPrefsSaver : MonoBehaviour
	{
		public static float SAVE_DELAY = 5;
		private bool _isChange;
		static UnityPlayerPrefsSaver _saver;

		public static bool IsChange
		{
			get { return _saver._isChange; }
			set
			{
				if (_saver == null)
				{
					var s = new GameObject();
					s.name = "UnityPlayerPrefsSaver";
					_saver = s.AddComponent<UnityPlayerPrefsSaver>();
				}
				
				_saver._isChange = true;
			}
		}

		void Awake()
		{
			if (_saver == null)
				_saver = this;
			else if(this != _saver)
				Destroy(this);
		}

		System.Collections.IEnumerator Start()
		{
			DontDestroyOnLoad(this);
			// SAVE_DELAY is read once here, so later changes don't affect a running saver.
			var ws = new WaitForSeconds(SAVE_DELAY);

			while (true)
			{
				yield return ws;

				if (_isChange)
				{
					PlayerPrefs.Save();
					_isChange = false;
				}
			}
		}

		void OnDestroy()
		{
			PlayerPrefs.Save();
		}
	}
}
