/*
 * Store names and a per-product record holding keys, price and price string, iso, the granted
 * value, a tag and purchase state.
 */
namespace GameEngine.Billing
{
	public enum IAPStore
	{
		GooglePlay,
		AppleStore
	}

	public struct IAPProduct
	{
		public string name;
		public string key;
		public string storeKey;
		public decimal price;
		public string iso;
		public int value;
		public string priceString;
		public int tag;
		public bool purchased;
		public string transactionID;
	}
}
