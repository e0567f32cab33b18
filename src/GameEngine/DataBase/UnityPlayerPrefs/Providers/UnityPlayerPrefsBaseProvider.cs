/*
 * Adapters that keep one typed value under one PlayerPrefs key, implementing ISaveProvider for
 * int, float, string, bool, DateTime, enum and long. Each Set writes through PlayerPrefs and then
 * calls MarkAsDirty. Get reads PlayerPrefs on every call, falling back to the default given at
 * construction. Every derived class here uses the default lazy save.
 */
using GameEngine.DataBase.Values;
using System;
using UnityEngine;

namespace GameEngine.DataBase.UnityPlayerPrefs.Providers
{
	public class UnityPlayerPrefsBaseProvider<T>
	{
		protected string _key;
		protected T _defaultValue;
		private bool _lazySave;

		protected UnityPlayerPrefsBaseProvider(string key, T defaultValue, bool lazySave = true)
		{
			_key = key;
			_defaultValue = defaultValue;
			_lazySave = lazySave;
		}

		/// <summary>
		/// With lazy save the disk write waits for the saver's periodic loop; otherwise
		/// PlayerPrefs.Save runs on every Set.
		/// </summary>
		protected void MarkAsDirty()
		{
			if (_lazySave)
				UnityPlayerPrefsSaver.IsChange = true;
			else
				PlayerPrefs.Save();
		}
	}

	public class PlayerPrefsIntegerProvider : UnityPlayerPrefsBaseProvider<int>, ISaveProvider<int>
	{
		public PlayerPrefsIntegerProvider(string key, int defaultValue) : base(key, defaultValue)	{		}

		public void Set(int value)
		{
			PlayerPrefs.SetInt(_key, value);
			MarkAsDirty();
		}

		public int Get()
		{
			return PlayerPrefs.GetInt(_key, _defaultValue);
		}
	}

	public class PlayerPrefsFloatProvider : UnityPlayerPrefsBaseProvider<float>, ISaveProvider<float>
	{
		public PlayerPrefsFloatProvider(string key, float defaultValue) : base(key, defaultValue)	{		}

		public void Set(float value)
		{
			PlayerPrefs.SetFloat(_key, value);
			MarkAsDirty();
		}

		public float Get()
		{
			return PlayerPrefs.GetFloat(_key, _defaultValue);
		}
	}

	public class PlayerPrefsStringProvider : UnityPlayerPrefsBaseProvider<string>, ISaveProvider<string>
	{
		public PlayerPrefsStringProvider(string key, string defaultValue) : base(key, defaultValue)	{		}

		public void Set(string value)
		{
			PlayerPrefs.SetString(_key, value);
			MarkAsDirty();
		}

		public string Get()
		{
			return PlayerPrefs.GetString(_key, _defaultValue);
		}
	}

	public class PlayerPrefsBoolProvider : UnityPlayerPrefsBaseProvider<bool>, ISaveProvider<bool>
	{
		public PlayerPrefsBoolProvider(string key, bool defaultValue) : base(key, defaultValue)	{		}

		public void Set(bool value)
		{
			// Stored as 1 or 0 in an int; any nonzero int reads back as true.
			PlayerPrefs.SetInt(_key, value ? 1 : 0);
			MarkAsDirty();
		}

		public bool Get()
		{
			return PlayerPrefs.GetInt(_key, _defaultValue ? 1 : 0) != 0;
		}
	}

	public class PlayerPrefsDateTimeProvider : UnityPlayerPrefsBaseProvider<DateTime>, ISaveProvider<DateTime>
	{
		public PlayerPrefsDateTimeProvider(string key, DateTime defaultValue) : base(key, defaultValue)	{		}

		public DateTime Get()
		{
			// HasKey is checked first so a missing key returns the default without parsing; Set
			// and Parse both use the current culture's date format.
			if (PlayerPrefs.HasKey(_key))
				return DateTime.Parse(PlayerPrefs.GetString(_key, string.Empty));

			return _defaultValue;
		}

		public void Set(DateTime value)
		{
			PlayerPrefs.SetString(_key, value.ToString());
			MarkAsDirty();
		}
	}
	
	public class PlayerPrefsEnumProvider<T> : UnityPlayerPrefsBaseProvider<T>, ISaveProvider<T> where T : struct
	{
		public PlayerPrefsEnumProvider(string key, T defaultValue) : base(key, defaultValue)	{		}
		
		public void Set(T value)
		{
			PlayerPrefs.SetString(_key, value.ToString());
			MarkAsDirty();
		}
		
		/// <summary>
		/// This explicit interface implementation is reachable only through ISaveProvider&lt;T&gt;;
		/// the enum's name is stored as text and parsed back with Enum.Parse.
		/// </summary>
		T ISaveProvider<T>.Get()
		{
			return (T) System.Enum.Parse(typeof(T),PlayerPrefs.GetString(_key, _defaultValue.ToString()));
		}
	}

	public class PlayerPrefsLongProvider : UnityPlayerPrefsBaseProvider<long>, ISaveProvider<long>
	{
		public PlayerPrefsLongProvider(string key, long defaultValue) : base(key, defaultValue)	{		}

		
		public void Set(long value)
		{
			// PlayerPrefs has no 64-bit setter, so the value is kept as a decimal string and
			// parsed back with Convert.ToInt64.
			PlayerPrefs.SetString(_key, value.ToString());
			MarkAsDirty();
		}
		
	
		public long Get()
		{
			return Convert.ToInt64(PlayerPrefs.GetString(_key, _defaultValue.ToString()));
		}
	}
}
