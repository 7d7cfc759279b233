// Stands in for the game's two outside servers on one loopback port: the asset-bundle CDN (reached
// as an HTTP proxy, through the game's http_proxy setting) and the leaderboard server.
// Usage: Servers --port N --bundles DIR
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
	static void Main(string[] args)
	{
		int port = 8080;
		string bundles = "bundles";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--bundles") bundles = args[i + 1];
		}

		Cdn cdn = new Cdn(bundles);
		Leaderboard leaderboard = new Leaderboard();
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + port);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client, cdn, leaderboard));
		}
	}

	// One request per connection: reads the request line, the headers and a Content-Length body.
	static async Task Serve(TcpClient client, Cdn cdn, Leaderboard leaderboard)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				string[] requestLine = ReadLine(stream).Split(' ');
				int length = 0;
				string line;
				while ((line = ReadLine(stream)).Length > 0)
				{
					int colon = line.IndexOf(':');
					if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					{
						length = int.Parse(line.Substring(colon + 1).Trim());
					}
				}
				byte[] body = new byte[length];
				for (int read = 0; read < length; )
				{
					int n = stream.Read(body, read, length - read);
					if (n == 0) break;
					read += n;
				}

				// A proxy request names the whole URL, a direct one only the path.
				string target = requestLine[1];
				string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target;
				Console.WriteLine(requestLine[0] + " " + target);
				if (requestLine[0] == "GET")
				{
					await cdn.Serve(path, stream);
				}
				else if (requestLine[0] == "POST" && path == Leaderboard.PATH)
				{
					Respond(stream, leaderboard.Post(Encoding.UTF8.GetString(body)));
				}
				else
				{
					Respond(stream, new Answer(404, "{\"error\":\"not found\"}"));
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) >= 0 && b != '\n')
		{
			if (b != '\r') sb.Append((char)b);
		}
		return sb.ToString();
	}

	public static void WriteHead(Stream stream, int status, string contentType, long length)
	{
		string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + contentType
			+ "\r\nContent-Length: " + length + "\r\nConnection: close\r\n\r\n";
		byte[] bytes = Encoding.ASCII.GetBytes(head);
		stream.Write(bytes, 0, bytes.Length);
	}

	public static void Respond(Stream stream, Answer answer)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(answer.json);
		WriteHead(stream, answer.status, "application/json", bytes.Length);
		stream.Write(bytes, 0, bytes.Length);
	}
}

class Answer
{
	public int status;
	public string json;

	public Answer(int status, string json)
	{
		this.status = status;
		this.json = json;
	}
}
