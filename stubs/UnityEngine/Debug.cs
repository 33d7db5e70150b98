// Stand-in for the Unity engine written for this game (plain, no rendering): Debug (prints to Console.Out) and Application.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>Not Unity API: when true, Log-level messages are not printed (callbacks still get them).</summary>
		public static bool Quiet;

		private static bool s_InCallback;

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		private static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type != LogType.Log || !Quiet)
			{
				string tag = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : type == LogType.Assert ? "[Assert] " : "[Error] ";
				Console.Out.WriteLine(tag + text);
				if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) Console.Out.WriteLine(stackTrace);
			}
			Application.LogCallback cb = Application.s_LogCallback;
			if (cb == null || s_InCallback) return;
			s_InCallback = true;
			try { cb(text, stackTrace ?? "", type); }
			catch (Exception e) { Console.Out.WriteLine("[Exception] in log callback: " + e); }
			finally { s_InCallback = false; }
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_LogCallback;
		private static string s_PersistentDataPath;

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }

		/// <summary>The host may set it (PlayerPrefs live there); default "persistent" beside the program.</summary>
		public static string persistentDataPath
		{
			get { return s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "persistent"); }
			set { s_PersistentDataPath = value; }
		}

		public static void Quit() { Host.QuitRequested = true; }

		/// <summary>Unity 4: one handler at a time; null removes it.</summary>
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
	}
}
