/*
 * Stand-in for the game's servers (the score board and the cross-promotion files): one
 * HttpListener on 127.0.0.1, scores kept in memory.
 *   POST /score/push/{app}                 stores {"username", "score"} with the time
 *   GET  /score/daily|weekly|alltime/{app}/... that app's scores of the last day, seven days or
 *                                          ever, best (highest) first
 *   GET  anything else                     a file of the Promotion folder
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Headless {
	public static class GameServer {
		class Score {
			public string app;
			public string username;
			public string score;
			public double value;
			public DateTime time;
		}

		static readonly List<Score> scores = new List<Score>();

		/// <summary>
		/// Starts the server on a free loopback port and gives the port.
		/// </summary>
		public static int Start() {
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() => {
				while (true) {
					Handle(listener.GetContext());
				}
			}) { IsBackground = true }.Start();
			return port;
		}

		static void Handle(HttpListenerContext context) {
			string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
			int status = 200;
			byte[] body;
			try {
				if (path.Length >= 3 && path[0] == "score" && path[1] == "push" && context.Request.HttpMethod == "POST") {
					body = Push(path[2], new StreamReader(context.Request.InputStream).ReadToEnd());
				} else if (path.Length >= 3 && path[0] == "score") {
					body = List(path[1], path[2]);
				} else {
					body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Promotion", Path.Combine(path)));
				}
			} catch (Exception e) {
				status = e is IOException ? 404 : 400;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static byte[] Push(string app, string json) {
			JsonElement entry = JsonDocument.Parse(json).RootElement;
			lock (scores) {
				string score = entry.GetProperty("score").ToString();
				scores.Add(new Score { app = app, username = entry.GetProperty("username").GetString(), score = score, value = double.Parse(score, CultureInfo.InvariantCulture), time = DateTime.Now });
			}
			return Encoding.UTF8.GetBytes("{\"status\":true}");
		}

		static byte[] List(string period, string app) {
			double days;
			switch (period) {
			case "daily": days = 1; break;
			case "weekly": days = 7; break;
			case "alltime": days = 36500; break;
			default: throw new ArgumentException("no such list: " + period);
			}
			DateTime since = DateTime.Now.AddDays(-days);
			object[] data;
			lock (scores) {
				data = scores.Where(s => s.app == app && s.time >= since)
					.OrderByDescending(s => s.value)
					.Select(s => (object)new { username = s.username, score = s.score, timestamp = s.time.ToString("yyyy-MM-dd HH:mm:ss") })
					.ToArray();
			}
			return JsonSerializer.SerializeToUtf8Bytes(new { status = true, data = data });
		}
	}
}
