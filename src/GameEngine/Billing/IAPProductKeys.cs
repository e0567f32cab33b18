/*
 * Serializable in-app purchase product entries, each holding a name, purchase type and per-store
 * keys; GetStoreKeys turns the key array into an IDs map from each key to its store's name.
 */
using System;
using UnityEngine.Purchasing;

namespace GameEngine.Billing
{
	[System.Serializable]
	public class IAPProductKey
	{	
		public string name;
		public ProductType type;
		public string key;
		public	IAPStoreKey[] keys;
		
		public int value	= 0;
		public int tag	= 0;
	
		public IDs GetStoreKeys()
		{
			IDs ids = new IDs();
			for(int n=0;n<keys.Length;n++)
			{
				ids.Add(keys[n].key,new string[]{keys[n].StoreName  });
			}
			
			return ids;
		}
	}
	
	
	[System.Serializable]
	public class IAPStoreKey
	{	
		public IAPStore store;
		public string key;
		
		public string StoreName
		{
			get {
				switch(store)
				{
				case IAPStore.GooglePlay:
					return GooglePlay.Name;
					
				case IAPStore.AppleStore:
					return AppleAppStore.Name;
					
				default:
					// Stores other than Google Play and Apple App Store get an empty store name.
					return string.Empty;
				}
			}
		}
	}
}
