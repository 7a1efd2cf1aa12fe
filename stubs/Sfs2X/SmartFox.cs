// Stand-in for the SmartFox 2X client API: the client (TCP connection, requests, queued events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Protocol;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	// Connects to ConfigData Host:Port, or to $MMA_SFS_HOST / $MMA_SFS_PORT when set. Speaks WireCodec's protocol.
	// Events are queued by the socket thread and dispatched only in ProcessEvents(), in order.
	public class SmartFox
	{
		private class Connection
		{
			public TcpClient Client;
			public StreamWriter Writer;
			public volatile bool Manual;
		}

		private const int ConnectTimeoutMs = 3000;

		private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
		private readonly Queue<Action> queue = new Queue<Action>();
		private readonly object writeLock = new object();
		private volatile Connection connection;
		private volatile bool connected;
		private SfsLagMonitor lagMonitor;

		public SmartFox(bool debug)
		{
			Logger = new Logger(this);
			if (debug) Logger.LoggingLevel = LogLevel.DEBUG;
		}

		/// <summary>
		/// The stub ignores this flag and always holds events until ProcessEvents; in SmartFox a
		/// false value makes events fire at once on the socket thread.
		/// </summary>
		public bool ThreadSafeMode { get; set; } = true;
		public bool IsConnected { get { return connected; } }
		public SfsLagMonitor LagMonitor { get { return lagMonitor; } }
		public Logger Logger { get; private set; }

		public void Connect(ConfigData cfg)
		{
			if (connection != null)
			{
				Logger.Log(LogLevel.WARN, "Already connected or connecting");
				return;
			}
			string host = Environment.GetEnvironmentVariable("MMA_SFS_HOST");
			if (string.IsNullOrEmpty(host)) host = cfg.Host;
			// The stub reads only Host and Port from the ConfigData; SmartFox also takes settings
			// such as the default Zone and BlueBox fallback from it.
			int port = cfg.Port;
			string portVar = Environment.GetEnvironmentVariable("MMA_SFS_PORT");
			if (!string.IsNullOrEmpty(portVar)) port = int.Parse(portVar);
			Connection conn = new Connection();
			connection = conn;
			Thread t = new Thread(() => Run(conn, host, port)) { IsBackground = true, Name = "SmartFox socket" };
			t.Start();
		}

		private void Run(Connection conn, string host, int port)
		{
			try
			{
				conn.Client = new TcpClient();
				if (!conn.Client.ConnectAsync(host, port).Wait(ConnectTimeoutMs)) throw new TimeoutException("connect timeout");
				conn.Writer = new StreamWriter(conn.Client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			}
			catch (Exception e)
			{
				try { conn.Client.Close(); } catch (Exception) { }
				if (connection == conn) connection = null;
				Logger.Log(LogLevel.ERROR, "Connection to " + host + ":" + port + " failed: " + (e.InnerException ?? e).Message);
				Dispatch(SFSEvent.CONNECTION, "success", false, "errorMessage", (e.InnerException ?? e).Message);
				return;
			}
			if (conn.Manual)
			{
				conn.Client.Close();
				return;
			}
			connected = true;
			Logger.Log(LogLevel.INFO, "Connected to " + host + ":" + port);
			Dispatch(SFSEvent.CONNECTION, "success", true);
			try
			{
				StreamReader reader = new StreamReader(conn.Client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
					if (line.Length > 0) Handle(line);
			}
			catch (Exception e)
			{
				if (!conn.Manual) Logger.Log(LogLevel.WARN, "Socket error: " + e.Message);
			}
			try { conn.Client.Close(); } catch (Exception) { }
			if (connection == conn)
			{
				connection = null;
				connected = false;
			}
			StopLagMonitor();
			Logger.Log(LogLevel.INFO, "Connection closed");
			Dispatch(SFSEvent.CONNECTION_LOST, "reason", conn.Manual ? ClientDisconnectionReason.MANUAL : ClientDisconnectionReason.UNKNOWN);
		}

		private void Handle(string line)
		{
			WireMessage m = WireCodec.Parse(line);
			switch (m.Type)
			{
				case WireCodec.LOGIN:
					Dispatch(SFSEvent.LOGIN, "user", new SFSUser(m.Get("user")), "data", m.Params ?? new SFSObject());
					break;
				case WireCodec.LOGIN_ERROR:
					Dispatch(SFSEvent.LOGIN_ERROR, "errorMessage", m.Get("msg"), "errorCode", (short)m.GetInt("code"));
					break;
				case WireCodec.LOGOUT:
					Dispatch(SFSEvent.LOGOUT);
					break;
				case WireCodec.EXT:
					Dispatch(SFSEvent.EXTENSION_RESPONSE, "cmd", m.Get("cmd"), "params", m.Params ?? new SFSObject());
					break;
				case WireCodec.PONG:
					SfsLagMonitor lm = lagMonitor;
					if (lm != null) Dispatch(SFSEvent.PING_PONG, "lagValue", lm.OnPong());
					break;
				default:
					Logger.Log(LogLevel.WARN, "Unknown message: " + line);
					break;
			}
		}

		public void Disconnect()
		{
			Connection conn = connection;
			if (conn == null) return;
			conn.Manual = true;
			StopLagMonitor();
			try { if (conn.Client != null) conn.Client.Close(); } catch (Exception) { }
		}

		public void Send(IRequest request)
		{
			string line;
			// The stub encodes only login, logout and extension requests and throws
			// ArgumentException for any other, where SmartFox sends each request type it defines.
			if (request is LoginRequest lr)
				line = WireCodec.Envelope(WireCodec.LOGIN, null, "user", lr.UserName, "pass", lr.Password, "zone", lr.ZoneName);
			else if (request is LogoutRequest)
				line = WireCodec.Envelope(WireCodec.LOGOUT, null);
			else if (request is ExtensionRequest er)
				line = WireCodec.Envelope(WireCodec.EXT, er.Parameters, "cmd", er.Command);
			else
				throw new ArgumentException("Unsupported request " + request);
			SendLine(line);
		}

		private void SendLine(string line)
		{
			Connection conn = connection;
			if (!connected || conn == null || conn.Writer == null)
			{
				Logger.Log(LogLevel.WARN, "Not connected: request dropped");
				return;
			}
			try
			{
				lock (writeLock) conn.Writer.WriteLine(line);
			}
			catch (Exception e)
			{
				Logger.Log(LogLevel.WARN, "Send failed: " + e.Message);
			}
		}

		public void EnableLagMonitor(bool enabled, int interval)
		{
			StopLagMonitor();
			if (enabled) lagMonitor = new SfsLagMonitor(() => SendLine(WireCodec.Envelope(WireCodec.PING, null)), interval);
		}

		private void StopLagMonitor()
		{
			SfsLagMonitor lm = lagMonitor;
			if (lm != null) lm.Destroy();
		}

		public void ProcessEvents()
		{
			Action[] pending;
			lock (queue)
			{
				pending = queue.ToArray();
				queue.Clear();
			}
			foreach (Action a in pending) a();
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				listeners.TryGetValue(eventType, out var d);
				listeners[eventType] = d + listener;
			}
		}

		public void RemoveEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				if (!listeners.TryGetValue(eventType, out var d)) return;
				d -= listener;
				if (d == null) listeners.Remove(eventType); else listeners[eventType] = d;
			}
		}

		public void RemoveAllEventListeners()
		{
			lock (listeners) listeners.Clear();
		}

		internal void Enqueue(Action a)
		{
			lock (queue) queue.Enqueue(a);
		}

		private void Dispatch(string type, params object[] keyValues)
		{
			Hashtable args = new Hashtable();
			for (int i = 0; i + 1 < keyValues.Length; i += 2) args[keyValues[i]] = keyValues[i + 1];
			SFSEvent evt = new SFSEvent(type, args);
			Enqueue(() =>
			{
				EventListenerDelegate d;
				lock (listeners) listeners.TryGetValue(type, out d);
				if (d != null) d(evt);
			});
		}
	}
}
