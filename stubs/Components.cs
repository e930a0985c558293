// Stand-in for the component framework's log, sounds and scene search; sounds are printed, not played.
using System;

namespace Unity.Components.Logs
{
	public static class Log
	{
		public static void Debug(string text) => UnityEngine.Debug.Log(text);
	}
}

namespace Unity.Components.SoundsManager.Tools
{
	public interface IAudioSourceController
	{
		void Pause();
		void UnPause();
	}
}

namespace Unity.Components.SoundsManager
{
	using Tools;

	public static class Sound
	{
		public static void PlayUI(string name) => Console.WriteLine("sound " + name);

		public static IAudioSourceController PlayUILoop(string name)
		{
			Console.WriteLine("sound " + name + " (loop)");
			return new LoopController(name);
		}

		class LoopController : IAudioSourceController
		{
			readonly string _name;

			public LoopController(string name) => _name = name;
			public void Pause() => Console.WriteLine("sound " + _name + " paused");
			public void UnPause() => Console.WriteLine("sound " + _name + " resumed");
		}
	}
}

namespace Unity.Components.Scene
{
	public static class Scene
	{
		public static T[] FindAll<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
	}
}
