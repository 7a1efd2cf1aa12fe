// Stand-in for the SmartFox 2X client API: the client's logger.
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;

namespace Sfs2X.Logging
{
	public enum LogLevel { DEBUG = 100, INFO = 200, WARN = 300, ERROR = 400 }

	/// <summary>
	/// The SmartFox 2X Logger has public Debug, Info, Warn and Error methods. Here messages enter
	/// only through the internal Log.
	/// </summary>
	public class Logger
	{
		private readonly SmartFox smartFox;
		private readonly Dictionary<LogLevel, EventListenerDelegate> listeners = new Dictionary<LogLevel, EventListenerDelegate>();

		internal Logger(SmartFox smartFox) { this.smartFox = smartFox; }

		public bool EnableConsoleTrace { get; set; }
		public bool EnableEventDispatching { get; set; }
		public LogLevel LoggingLevel { get; set; } = LogLevel.INFO;

		public void AddEventListener(LogLevel level, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				listeners.TryGetValue(level, out var d);
				listeners[level] = d + listener;
			}
		}

		// Called from any thread; listeners run inside SmartFox.ProcessEvents().
		internal void Log(LogLevel level, string message)
		{
			if (level < LoggingLevel) return;
			if (EnableConsoleTrace) Console.Error.WriteLine("[SFS - " + level + "] " + message);
			if (!EnableEventDispatching) return;
			smartFox.Enqueue(() =>
			{
				EventListenerDelegate d;
				lock (listeners) listeners.TryGetValue(level, out d);
				if (d != null) d(new BaseEvent(level.ToString().ToLowerInvariant(), new Hashtable { { "message", message } }));
			});
		}
	}
}
