// A stand-in for the game's server: listens on 127.0.0.1 and answers the SmartFox stand-in's wire messages.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;
using Sfs2X.Protocol.Serialization;

namespace GameServer
{
	public static class Program
	{
		private static readonly object Lock = new object();
		private static Game game;

		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9933;
			DefaultSFSDataSerializer.RunningAssembly = typeof(FighterData).Assembly;
			game = new Game(Path.Combine(AppContext.BaseDirectory, "gamedata.json"));
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.Out.WriteLine("listening on 127.0.0.1:" + port);
			Console.Out.Flush();
			// Typed `days N` moves the server's calendar N days on (the daily bonus streak runs by days).
			new Thread(() =>
			{
				string command;
				while ((command = Console.In.ReadLine()) != null)
					if (command.StartsWith("days ")) lock (Lock) game.Days += int.Parse(command.Substring(5));
			}) { IsBackground = true }.Start();
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		private static void Serve(TcpClient client)
		{
			Session session = new Session();
			try
			{
				using (client)
				using (NetworkStream stream = client.GetStream())
				using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
				using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Trim().Length == 0) continue;
						string reply;
						lock (Lock) reply = Answer(session, line);
						if (reply != null) writer.WriteLine(reply);
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		// One envelope in, at most one envelope out (see Sfs2X.Protocol.WireCodec).
		private static string Answer(Session session, string line)
		{
			WireMessage m = WireCodec.Parse(line);
			switch (m.Type)
			{
				case WireCodec.LOGIN:
				{
					string user = m.Get("user"), zone = m.Get("zone");
					string error = game.Login(session, user, m.Get("pass"), zone);
					Console.Error.WriteLine("login " + zone + " " + user + (error == null ? " ok" : " refused: " + error));
					return error == null ? WireCodec.Envelope(WireCodec.LOGIN, null, "user", user ?? "") : WireCodec.Envelope(WireCodec.LOGIN_ERROR, null, "msg", error, "code", 2);
				}
				case WireCodec.LOGOUT:
					Console.Error.WriteLine("logout");
					game.Logout(session);
					return WireCodec.Envelope(WireCodec.LOGOUT, null);
				case WireCodec.PING:
					return WireCodec.Envelope(WireCodec.PONG, null);
				case WireCodec.EXT:
				{
					string cmd = m.Get("cmd");
					ISFSObject reply = game.Handle(session, cmd, m.Params ?? new SFSObject());
					Console.Error.WriteLine("ext " + cmd + " -> " + (reply.GetBool("result") ? "ok" : "refused: " + reply.GetUtfString("msg")));
					return WireCodec.Envelope(WireCodec.EXT, reply, "cmd", cmd);
				}
				default:
					Console.Error.WriteLine("ignored " + m.Type);
					return null;
			}
		}
	}
}
