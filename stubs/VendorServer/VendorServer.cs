// Stand-in for the game vendor's web server (price, latest version, licence pages), which the game reaches as an HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class VendorServer
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8710;
		string path = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "catalogue.txt");
		TcpListener listener = Start(port, path);
		Console.WriteLine("vendor server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Thread.Sleep(Timeout.Infinite);
	}

	// Listens on 127.0.0.1 (port 0 picks a free one) and serves in the background until Stop().
	public static TcpListener Start(int port, string cataloguePath)
	{
		// Each line is "gameid price version"; '#' starts a comment.
		Dictionary<string, string[]> games = new Dictionary<string, string[]>();
		foreach (string line in File.ReadAllLines(cataloguePath))
		{
			string[] f = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length >= 3)
				games[f[0]] = new string[] { f[1], f[2] };
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(() =>
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; } // Stop() ends the loop quietly.
				Task.Run(() => Serve(client, games));
			}
		});
		return listener;
	}

	static void Serve(TcpClient client, Dictionary<string, string[]> games)
	{
		try
		{
			client.ReceiveTimeout = 10000;
			NetworkStream stream = client.GetStream();
			// Latin-1 maps bytes to chars one to one, so Content-Length counts chars too.
			StreamReader reader = new StreamReader(stream, Encoding.Latin1);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			int length = 0;
			string line;
			while (!string.IsNullOrEmpty(line = reader.ReadLine()))
			{
				string[] h = line.Split(':', 2);
				if (h.Length < 2)
					continue;
				if (h[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(h[1].Trim());
			}
			char[] body = new char[length];
			length = reader.ReadBlock(body, 0, length);
			if (request.Length < 2)
				return;
			// Absolute form (proxy) "http://host/path?query" or origin form "/path?query".
			string target = request[1];
			int scheme = target.IndexOf("://");
			if (scheme >= 0)
			{
				int slash = target.IndexOf('/', scheme + 3);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			string[] parts = target.Split('?', 2);
			Dictionary<string, string> form = new Dictionary<string, string>();
			AddFields(form, parts.Length > 1 ? parts[1] : "");
			AddFields(form, new string(body, 0, length));
			string answer = Answer(parts[0].ToLowerInvariant(), form, games);
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "Not Found");
			Write(stream, "HTTP/1.1 " + (answer == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: text/plain\r\nContent-Length: "
				+ bytes.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(bytes, 0, bytes.Length);
		}
		catch (IOException) { } // A client that hangs up or stalls is just dropped.
		catch (SocketException) { }
		finally { client.Close(); }
	}

	static string Answer(string path, Dictionary<string, string> form, Dictionary<string, string[]> games)
	{
		string[] game;
		switch (path)
		{
			case "/getprice.asp":
				return games.TryGetValue(form.GetValueOrDefault("gameid", ""), out game) ? game[0] : "N/A";
			case "/checkversion.asp":
				return games.TryGetValue(form.GetValueOrDefault("game", ""), out game) ? game[1] : "N/A";
			case "/register/validateserial.ashx":
			case "/register/register.ashx":
				return "1"; // A licence-server stand-in always refuses.
		}
		return null;
	}

	static void AddFields(Dictionary<string, string> form, string text)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		}
	}

	static void Write(NetworkStream stream, string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}
