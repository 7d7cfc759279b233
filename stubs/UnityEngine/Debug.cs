// Stands in for the Unity engine: Debug, one line to standard output per call.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object gate = new object();

		static void Write(string text)
		{
			lock (gate)
				Console.Out.WriteLine(text);
		}

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		// One line on standard output; the stack trace goes to standard error.
		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message);
			lock (gate)
				Console.Error.WriteLine(exception);
		}
	}
}
