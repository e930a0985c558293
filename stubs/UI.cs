// Stand-in for the game engine's UI, events, analytics and ad service; it prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction _calls;

		public void AddListener(UnityAction call) => _calls += call;
		public void Invoke() => _calls?.Invoke();
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> _calls;

		public void AddListener(UnityAction<T0> call) => _calls += call;
		public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
	}

	public class Text : Behaviour
	{
		string _text = "";

		public string text
		{
			get { return _text; }
			set
			{
				if (_text != value) Console.WriteLine(name + ": " + value);
				_text = value;
			}
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("analytics " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>
		/// Always true here, while the ad service reports whether an ad has loaded.
		/// </summary>
		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId)
		{
			Console.WriteLine("ad " + placementId);
		}
	}
}
