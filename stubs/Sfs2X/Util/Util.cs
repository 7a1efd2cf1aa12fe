// Stand-in for the SmartFox 2X client API: connection settings, disconnection reasons, password hashing, lag monitor.
using System.Security.Cryptography;
using System.Text;

namespace Sfs2X.Util
{
	/// <summary>
	/// Only MANUAL and UNKNOWN exist here, while the SmartFox 2X client's ClientDisconnectionReason
	/// also has IDLE, KICK and BAN.
	/// </summary>
	public class ClientDisconnectionReason
	{
		public const string MANUAL = "manual";
		public const string UNKNOWN = "unknown";
	}

	public class ConfigData
	{
		public string Host { get; set; } = "127.0.0.1";
		public int Port { get; set; } = 9933;
		public int HttpPort { get; set; } = 8080;
		public string Zone { get; set; }
		public bool UseBlueBox { get; set; }
	}

	public class PasswordUtil
	{
		public static string MD5Password(string pass)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(pass ?? ""));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}

	// Measured round trip of the last ping/pong in milliseconds (0 until a pong arrives).
	public class SfsLagMonitor
	{
		private System.Threading.Timer timer;
		private long sentAt;

		internal SfsLagMonitor(System.Action sendPing, int intervalSeconds)
		{
			int ms = System.Math.Max(1, intervalSeconds) * 1000;
			timer = new System.Threading.Timer(_ => { System.Threading.Interlocked.Exchange(ref sentAt, System.Environment.TickCount64); sendPing(); }, null, 0, ms);
		}

		public int LastPingTime { get; private set; }

		internal int OnPong()
		{
			long s = System.Threading.Interlocked.Read(ref sentAt);
			if (s != 0) LastPingTime = (int)(System.Environment.TickCount64 - s);
			return LastPingTime;
		}

		public void Destroy()
		{
			if (timer != null) timer.Dispose();
			timer = null;
		}
	}
}
