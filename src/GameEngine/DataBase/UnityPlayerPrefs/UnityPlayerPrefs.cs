/*
 * Typed EventSavedValue classes, each binding a change-notifying value to one PlayerPrefs provider
 * under a key. ProtectedInt16UnityPlayerPrefs stores a 16-bit value as an int holding two
 * differently masked copies. It reads back 0 when the copies disagree, so an edited stored int
 * does not decode to an arbitrary value.
 */
using System;
using GameEngine.DataBase.UnityPlayerPrefs.Providers;
using GameEngine.DataBase.Values;
using UnityEngine;

namespace GameEngine.DataBase.UnityPlayerPrefs
{
	public class IntUnityPlayerPrefs : EventSavedValue<int>
	{
		public IntUnityPlayerPrefs(string key,int defaultvalue) : base(new PlayerPrefsIntegerProvider(key,defaultvalue)){	}
	}
	
	public class LongUnityPlayerPrefs : EventSavedValue<long>
	{
		public LongUnityPlayerPrefs(string key,long defaultvalue) : base(new PlayerPrefsLongProvider(key,defaultvalue)){	}
	}
	
	public class FloatUnityPlayerPrefs : EventSavedValue<float>
	{
		public FloatUnityPlayerPrefs(string key, float defaultvalue) : base(new PlayerPrefsFloatProvider(key, defaultvalue)) { }
	}
	public class BoolUnityPlayerPrefs : EventSavedValue<bool>
	{
		public BoolUnityPlayerPrefs(string key, bool defaultvalue) : base(new PlayerPrefsBoolProvider(key, defaultvalue)) { }
	}
	public class StringUnityPlayerPrefs : EventSavedValue<string>
	{
		public StringUnityPlayerPrefs(string key, string defaultvalue) : base(new PlayerPrefsStringProvider(key, defaultvalue)) { }
	}
	public class DateTimeUnityPlayerPrefs : EventSavedValue<DateTime>
	{
		public DateTimeUnityPlayerPrefs(string key, DateTime defaultvalue) : base(new PlayerPrefsDateTimeProvider(key, defaultvalue)) { }
	}
	
	
	public class EnumUnityPlayerPrefs<T> : EventSavedValue<T> where T : struct
	{
		public EnumUnityPlayerPrefs(string key, T defaultvalue) : base(new PlayerPrefsEnumProvider<T>(key, defaultvalue)) { }
	}
	
	public class ProtectedInt16UnityPlayerPrefs : EventSavedValue<int>
	{
		const short secret = (short)0x3be8;	

		/// <summary>
		/// The default is encoded too, so a missing key decodes to the default cast to short.
		/// </summary>
		public ProtectedInt16UnityPlayerPrefs (string key,int defaultvalue) : base(new PlayerPrefsIntegerProvider(key,Encode((short) defaultvalue))){	}
		
		protected override void Set(int val)
		{
			// Values outside the short range are truncated by the cast; for example, 70000 is
			// stored and read back as 4464.
			base.Set(Encode((short) val));
		}
		
		protected override int Get ()
		{
			return Decode(base.Get());
		}
		
		
		/// <summary>
		/// Both halves are unmasked: the high half with short.MaxValue and the low half with
		/// secret. They must give the same short, or 0 is returned.
		/// </summary>
		static short Decode(int val)
		{
			short uv, ov;
			
			// The shift and cast keep just the high 16 bits; the cast of val below keeps the low
			// 16.
			ov = (short) (val >> (sizeof(short)*8));
			ov ^= (short.MaxValue);
			uv = (short) val;
			uv ^= secret;
			
			if(ov != uv){
				ov = 0;
			}
			
			
			return ov;
		}
		
		static int Encode(short val)
		{
			short uv, ov;
			
			ov = (short)(val ^ (short.MaxValue));
			uv = (short)(val ^ secret);
			
			// Low half holds val XOR secret, high half holds val XOR short.MaxValue; for 0 the
			// high half is 0x7FFF. The low half is added unsigned, so that a negative one leaves
			// the high half as it is.
			return (int)(ushort)uv + (((int)ov)<< (sizeof(short)*8));
		}
	}
}
