// Stands in for the asset-bundle CDN (http://cdn.example/v3/ResourcesBundles/): serves the files of
// one folder by the last segment of the requested path, whatever the host.
using System.IO;
using System.Threading.Tasks;

class Cdn
{
	// Sent in small pieces with a pause between them, like a mobile link, so a client sees the
	// download progress.
	const int PIECE = 32;
	const int PAUSE_MS = 20;

	readonly string dir;

	public Cdn(string dir)
	{
		this.dir = dir;
	}

	public async Task Serve(string path, Stream stream)
	{
		string file = Path.Combine(dir, Path.GetFileName(path));
		if (!File.Exists(file))
		{
			Program.Respond(stream, new Answer(404, "{\"error\":\"not found\"}"));
			return;
		}
		byte[] bytes = File.ReadAllBytes(file);
		Program.WriteHead(stream, 200, "application/octet-stream", bytes.Length);
		for (int i = 0; i < bytes.Length; i += PIECE)
		{
			stream.Write(bytes, i, System.Math.Min(PIECE, bytes.Length - i));
			stream.Flush();
			await Task.Delay(PAUSE_MS);
		}
	}
}
