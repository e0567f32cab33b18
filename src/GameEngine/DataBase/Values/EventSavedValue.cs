/*
 * Caches a provider-backed value: the provider is read once on the first Get, and every Set writes
 * to the provider before updating the cache.
 */
namespace GameEngine.DataBase.Values
{
	public class EventSavedValue<T> : EventValue<T>
	{
		protected bool _loaded;
		protected ISaveProvider<T> _provider;

		protected EventSavedValue(ISaveProvider<T> provider)
		{
			_loaded = false;
			_provider = provider;
		}

		protected override void Set(T val)
		{
			_provider.Set(val);
			base.Set(val);
		}

		protected override T Get()
		{
			if(!_loaded)
			{
				_value = _provider.Get();
				_loaded = true;
			}

			return base.Get();
		}
	}
}
