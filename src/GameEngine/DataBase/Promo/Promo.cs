/*
 * Keeps activated promo codes in PlayerPrefs as one semicolon-separated string, loaded lazily on
 * the first Find or Add. A code's group is the segment after its first hyphen, or "public" when it
 * has none. Find reports a code as activated when any stored code shares its group, and Add
 * appends a code and rewrites the whole list.
 */
using UnityEngine;
using System;
using System.Text;

namespace GameEngine.DataBase.Promo
{
	public static class Promo
	{
		static PromoCode[] codes = null;

		static void Load()
		{
			string data = PlayerPrefs.GetString("promocodes",string.Empty);
			string[] strCodes = null;

			if(data != string.Empty)
				strCodes = data.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			else
				strCodes = new string[0];


			codes = new PromoCode[strCodes.Length];
			for(int n=0;n<strCodes.Length;n++)
			{
				codes[n] = new PromoCode(strCodes[n]);
				codes[n].IsActivated = true;
			}
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			for(int n=0;n<codes.Length;n++)
			{
				sb.Append(codes[n].key);
				sb.Append(';');
			}
			
			string data = sb.ToString();
			
			Debug.Log(data);
			
			PlayerPrefs.SetString("promocodes",data);
			PlayerPrefs.Save();
		
		}

		public static PromoCode Find(string code)
		{
			if(codes == null)	Load();

			PromoCode pcode = new PromoCode(code);
		
			for(int n=0;n<codes.Length;n++) 
			{
				// The match is by group, not by full key: with "A-x-1" stored, "B-x-2" comes back
				// activated because both have group "x".
				if(codes[n].group == pcode.group)
				{
					pcode.IsActivated = true;
					return pcode;
				}
			}

			return pcode;
		}

		public static void Add(PromoCode code)
		{
			if(codes == null)	Load();

			// Add does not check for duplicates, so a repeated code is stored twice.
			Array.Resize(ref codes, codes.Length  + 1);
			codes[codes.Length - 1] = code;
			code.IsActivated = true;
			Save ();
		}
	}
	
	public class PromoCode
	{
		public PromoCode() { }
		    
		public PromoCode(string code)
		{
			key = code;
					
			string[] arr = key.Split('-');
			
			if(arr.Length < 2)
				group = "public";
			else
				group = arr[1];
		}

		[NonSerialized ]
		public bool IsActivated = false;

		public string group ;
		public string key;
	}
}
