/*
 * Inspector-configurable callback: a Signal names a target GameObject and a method, and calls it
 * through SendMessage with RequireReceiver so that a missing handler is reported. When argType is
 * set, a value is passed only if the full name of its runtime type matches exactly, so a subclass
 * is rejected with an error.
 */
using System;
using UnityEngine;

[Serializable]
public class Signal
{
	public GameObject target;
	public string method;
	public string argType;
	
	public Signal ()
	{
	}
	
	public Signal (Type argType)
	{
		this.argType = argType.FullName;
	}
	
	public void Invoke()
	{
		if (target != null && !string.IsNullOrEmpty(method))
		{
			target.SendMessage(method, SendMessageOptions.RequireReceiver);
		}
	}
	
	public void Invoke(object value)
	{
		if (!string.IsNullOrEmpty(argType))
		{
			if (target != null && !string.IsNullOrEmpty(method))
			{
				if (value != null && argType.Equals(value.GetType().FullName))
				{
					target.SendMessage(method, value, SendMessageOptions.RequireReceiver);
				}
				else
				{
					Debug.LogError("Incorrect parameter type, expected [" + argType +
					               "], got [" + (value == null ? "null" : value.GetType().FullName) + "].");
				}
			}
		}
		else
		{
			Invoke();
		}
	}
}

public class SignalAttribute : Attribute
{
	public string name;
	
	public SignalAttribute ()
	{
	}
	
	public SignalAttribute (string name)
	{
		this.name = name;
	}
}
