/*
 * A value holder with change events. Assigning value calls the overridable Set and notifies both
 * kinds of subscriber only when the new value differs from the current one. Subscribe registers a
 * handler, calls it at once with the current state, and returns the holder for chaining.
 */
using System;

namespace GameEngine.DataBase.Values
{
	public class EventValue<T>
	{
		public delegate void ChangeEventValue(EventValue<T> value);
		public delegate void ChangeValue(T value);

		protected T _value;
		protected event ChangeEventValue OnChangeEventValue;
		protected event ChangeValue OnChangeValue;

		public EventValue ()	{	}

		public T value
		{
			get	{	return Get();				}
			set {
				if(Get().Equals(value))		return;
				
				Set (value);
				DoChange();
			}
		}
		
		
		protected virtual T Get()	{	return _value;	}
		protected virtual void Set(T val)	{	_value = val;	}
		
		protected void DoChange()
		{
			if(OnChangeEventValue != null)
				OnChangeEventValue(this);
			
			if(OnChangeValue != null)
				OnChangeValue(value);
		}

		public EventValue<T> Subscribe(ChangeEventValue onChange)
		{
			OnChangeEventValue += onChange;
			onChange(this);
			
			return this;
		}
		
		public EventValue<T> Subscribe(ChangeValue onChange)
		{
			OnChangeValue += onChange;
			onChange(value);
			
			return this;
		}
	}
}
