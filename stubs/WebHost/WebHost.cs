// Stands in for the game's ranking server and music host: in memory, on 127.0.0.1, reached as an HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebHost
{
	TcpListener m_listener;
	List<(int Id, int Score, DateTime Time)> m_scores = new List<(int Id, int Score, DateTime Time)>();

	public static WebHost Start(int port)
	{
		var host = new WebHost();
		host.m_listener = new TcpListener(IPAddress.Loopback, port);
		host.m_listener.Start();
		Task.Run(host.Accept);
		return host;
	}

	public void Stop()
	{
		m_listener.Stop();
	}

	public void AddScore(int id, int score, DateTime time)
	{
		lock (m_scores)
		{
			m_scores.Add((id, score, time));
		}
	}

	public static void Main(string[] args)
	{
		int port = (args.Length > 0) ? int.Parse(args[0]) : 8642;
		Start(port);
		Console.WriteLine("WebHost listening on 127.0.0.1:" + port + " (use http_proxy=http://127.0.0.1:" + port + ")");
		Thread.Sleep(Timeout.Infinite);
	}

	async Task Accept()
	{
		while (true)
		{
			TcpClient client = await m_listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = reader.ReadLine().Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			Uri uri = new Uri(new Uri("http://localhost/"), request[1]);
			byte[] body = Answer(uri);
			string head = (body != null) ? "200 OK" : "404 Not Found";
			body = body ?? Encoding.ASCII.GetBytes("Not Found");
			byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header);
			stream.Write(body);
		}
	}

	byte[] Answer(Uri uri)
	{
		string path = uri.AbsolutePath;
		if (path.EndsWith("/php/ranking/setscore24.php"))
			return Encoding.ASCII.GetBytes(SetScore(int.Parse(Query(uri, "id")), int.Parse(Query(uri, "score"))));
		if (path.EndsWith("/php/ranking/getranking24.php"))
			return Encoding.ASCII.GetBytes(Ranking(Query(uri, "in24hr") != null));
		// Any .mp3 or .wav path is answered with sixteen zero bytes rather than an audio file.
		if (path.EndsWith(".mp3") || path.EndsWith(".wav"))
			return new byte[16];
		return null;
	}

	static string Query(Uri uri, string key)
	{
		foreach (string pair in uri.Query.TrimStart('?').Split('&'))
		{
			string[] kv = pair.Split('=');
			if (kv[0] == key)
				return (kv.Length > 1) ? kv[1] : "";
		}
		return null;
	}

	string SetScore(int id, int score)
	{
		lock (m_scores)
		{
			if (id == -1)
				id = m_scores.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
			var mine = m_scores.Where(s => s.Id == id).ToList();
			int record = (mine.Count == 0 || score > mine.Max(s => s.Score)) ? score : 0;
			DateTime now = DateTime.Now;
			m_scores.Add((id, score, now));
			int best24 = m_scores.Where(s => s.Id == id && s.Time > now.AddHours(-24)).Max(s => s.Score);
			return "#[[,newid," + id + ",newrecord," + record + ",score24," + best24;
		}
	}

	string Ranking(bool in24hr)
	{
		lock (m_scores)
		{
			DateTime since = DateTime.Now.AddHours(-24);
			var best = m_scores.Where(s => !in24hr || s.Time > since).GroupBy(s => s.Id)
				.Select(g => (Id: g.Key, Score: g.Max(s => s.Score))).OrderByDescending(b => b.Score);
			var text = new StringBuilder("[[#");
			int idx = 0;
			foreach (var b in best)
				text.Append(",idx," + idx++ + ",id," + b.Id + ",score," + b.Score);
			return text.Append(",#]]").ToString();
		}
	}
}
