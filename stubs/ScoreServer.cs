// Stand-in for the game's score server (metrics.php, topscores.php, topscores2.php), which is not to be
// had. Not its code: written from the callers in GameManager, NewLevelSelectManager and
// levelSelectManager. It keeps the best score posted per player (did) and level, and answers on a
// loopback port. The game's URLs name fixed hosts, so it is reached as the machine's HTTP proxy: a
// request line with the full URL is answered by the file name at its end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class ScoreServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Dictionary<string, Dictionary<string, int>> best = new Dictionary<string, Dictionary<string, int>>();
	int nextDid = 1;

	public ScoreServer()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
	public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

	public void Dispose() { listener.Stop(); }

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Handle(client));
		}
	}

	void Handle(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			int length = 0;
			for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
			char[] body = new char[length];
			for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
			Dictionary<string, string> form = new string(body).Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
			string path = request.Length > 1 ? request[1].Split('?')[0] : string.Empty;
			string answer;
			lock (best) answer = Answer(path.Substring(path.LastIndexOf('/') + 1), form);
			byte[] content = Encoding.UTF8.GetBytes(answer ?? "not found");
			string head = (answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(content);
		}
	}

	string Answer(string file, Dictionary<string, string> form)
	{
		if (file == "metrics.php")
		{
			string did = form.GetValueOrDefault("did", "0");
			if (did == "0") did = (nextDid++).ToString();
			string level = form.GetValueOrDefault("lvl", string.Empty);
			int score = Math.Max(Number(form, "sc"), Number(form, "highscore"));
			Dictionary<string, int> scores = Scores(level);
			scores[did] = Math.Max(score, scores.GetValueOrDefault(did));
			return did + "\t" + Top(level, 0) + "\t" + Rank(level, scores[did]);
		}
		if (file == "topscores.php" || file == "topscores2.php")
		{
			IEnumerable<string> lines = form.GetValueOrDefault("levels", string.Empty).Split(',')
				.Select(level => Top(level, Number(form, level)) + "\t" + Rank(level, Number(form, level)));
			return string.Join("\n", lines);
		}
		return null;
	}

	Dictionary<string, int> Scores(string level)
	{
		if (!best.ContainsKey(level)) best[level] = new Dictionary<string, int>();
		return best[level];
	}

	int Top(string level, int mine) { return Scores(level).Values.Append(mine).Max(); }
	int Rank(string level, int score) { return 1 + Scores(level).Values.Count(s => s > score); }
	static int Number(Dictionary<string, string> form, string key) { return int.TryParse(form.GetValueOrDefault(key), out int n) ? n : 0; }
}
