/*
 * Runs the game's bundle download, weapon loading and leaderboard post inside the test process,
 * against a local server process. NetServer is an xUnit class fixture made once for NetTests. It
 * starts Servers.dll, waits for its "listening" line, and then routes http traffic to it through
 * http_proxy while loopback goes direct. Its Dispose kills the server and restores both proxy
 * variables. Each NetTests instance gets its own persistentDataPath and captures Console output in
 * log, which the tests search for the game's log lines. Until pumps Engine.Frame so that downloads
 * and coroutines advance.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using jalriNor.Excel;
using jalriNor.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the stand-in servers (stubs/servers) once on a free loopback port, serving the shipped bundles folder.
/// The process's http_proxy points at it, so the game's fixed CDN address reaches it; loopback goes direct.
/// </summary>
public class NetServer : IDisposable
{
	public readonly int Port = FreePort();
	readonly Process process;
	/// <summary>
	/// Saved so Dispose can restore the caller's values, including null when they were unset.
	/// </summary>
	readonly string httpProxy = Environment.GetEnvironmentVariable("http_proxy");
	readonly string noProxy = Environment.GetEnvironmentVariable("no_proxy");

	public NetServer()
	{
		// Redirected output is needed to see the listening line, and redirection requires
		// UseShellExecute to be false.
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Servers.dll"));
		foreach (string arg in new[] { "--port", Port.ToString(), "--bundles", Path.Combine(AppContext.BaseDirectory, "bundles") })
		{
			info.ArgumentList.Add(arg);
		}
		process = Process.Start(info);
		ManualResetEventSlim listening = new ManualResetEventSlim();
		// The handler is attached before BeginOutputReadLine, so the listening line can't be
		// missed. The wait then fails the fixture after 30 s.
		process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("listening")) listening.Set(); };
		process.BeginOutputReadLine();
		Assert.True(listening.Wait(30000), "server did not start");
		// The proxy is set only once the server accepts connections.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
		Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1");
	}

	public static int FreePort()
	{
		// Port 0 lets the OS pick a free port, and Stop releases it for the caller. The
		// unreachable-leaderboard test uses such a port because nothing is listening on it.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
		Environment.SetEnvironmentVariable("http_proxy", httpProxy);
		Environment.SetEnvironmentVariable("no_proxy", noProxy);
	}
}

/// <summary>Bundle downloads, weapon model loading and the leaderboard post, in-process: no screen of the game starts them.</summary>
public class NetTests : IClassFixture<NetServer>, IDisposable
{
	const string BUNDLE = "sniper_rifle_02_all_asl";
	readonly NetServer server;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public NetTests(NetServer server)
	{
		this.server = server;
		Application.persistentDataPath = Host.NewDataDir();
		// Synchronized, because downloads run in the background and may write to the console while
		// a test reads log.
		Console.SetOut(TextWriter.Synchronized(log));
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// Clears the low-memory setting that LowLevelDevice sets, so it can't leak into other
		// tests.
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_MEMORY", null);
	}

	// The SVD as GameData hands it out: its model comes in a bundle.
	static WeaponInfo Svd()
	{
		// With no part bundles, the main bundle is the only download that IsDownloaded depends on.
		return new WeaponInfo { ID = "WeaponInfo_03", type = WeaponInfo.TYPE_SNIPER, model_id = "sniper_rifle_02_all", asName = BUNDLE, partAsNames = new string[0] };
	}

	static string Shipped(string file)
	{
		return Path.Combine(AppContext.BaseDirectory, "bundles", file);
	}

	static void Until(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// Stops when done is true or after 15 s without failing, so a timeout shows up in the
		// asserts that follow.
		while (!done() && watch.ElapsedMilliseconds < 15000)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	[Fact]
	public void Download_FetchesTheBundleFromTheCdnInTheBackground_AndReportsItOnce()
	{
		WeaponInfo svd = Svd();
		Assert.False(svd.IsDownloaded());
		svd.Download();
		Assert.True(svd.IsDownloading());

		List<float> progress = new List<float>();
		Until(() =>
		{
			progress.Add(svd.GetDownloadProgress());
			return !svd.IsDownloading();
		});
		// Progress is sampled once per frame. The values below 1 must exist and must never
		// decrease, and the finished value must be exactly 1.
		List<float> partial = progress.FindAll(p => p < 1f);
		Assert.NotEmpty(partial);
		Assert.Equal(partial.OrderBy(p => p), partial);
		Assert.Equal(1f, svd.GetDownloadProgress());
		Assert.Equal(File.ReadAllBytes(Shipped(BUNDLE + ".assetbundle")), File.ReadAllBytes(DownloadManager.DIR + BUNDLE + ".assetbundle"));
		Assert.True(svd.IsDownloaded());

		// The first call reports completion and the second returns false, so completion is
		// reported only once.
		Assert.True(svd.IsAllDownloaderCompleted());
		Assert.False(svd.IsAllDownloaderCompleted());
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("Download_Complete " + BUNDLE));
	}

	[Fact]
	public void Download_WithWrongMd5_DoesNotCountAsDownloaded()
	{
		string path = DownloadManager.DIR + BUNDLE + ".assetbundle";
		// The given hash doesn't match the bundle, so the download must fail and leave no file in
		// DIR.
		DownloadManager.Instance.Download("md5_check", "http://cdn.example/v3/ResourcesBundles/" + BUNDLE + ".assetbundle", path, "0123456789abcdef0123456789abcdef", false);
		IDownloader downloader = DownloadManager.Instance.GetDownloader("md5_check");
		Until(() => downloader.CurrentState != State.Downloading);

		Assert.Equal(State.Failed, downloader.CurrentState);
		Assert.Empty(Directory.GetFiles(DownloadManager.DIR));
		Assert.False(Svd().IsDownloaded());
	}

	[Fact]
	public void LoadWeapon_TakesBuiltIn_BlackWhileMissing_ThenTheDownloadedBundle()
	{
		AbsGun gun = null;
		GameObject part = null;
		WeaponInfo m24 = new WeaponInfo { ID = "WeaponInfo_01", type = WeaponInfo.TYPE_SNIPER, model_id = "sniper_rifle_01_all" };
		Assert.True(m24.LoadWeapon(g => gun = g));
		Assert.Equal("sniper_rifle_01_all(Clone)", gun.name);

		WeaponInfo svd = Svd();
		// Without the bundle, LoadWeapon returns false but still calls back with the black model,
		// and the part load gives nothing.
		Assert.False(svd.LoadWeapon(g => gun = g));
		Assert.Equal("sniper_rifle_black_all(Clone)", gun.name);
		Assert.False(svd.LoadWeaponPart("sniper_rifle_02_all", go => part = go));
		Assert.Null(part);

		Directory.CreateDirectory(DownloadManager.DIR);
		// Copying the shipped bundle into DIR is enough for both loads to succeed from it.
		File.Copy(Shipped(BUNDLE + ".assetbundle"), DownloadManager.DIR + BUNDLE + ".assetbundle");
		Assert.True(svd.LoadWeapon(g => gun = g));
		Assert.Equal(BUNDLE + "(Clone)", gun.name);
		Assert.True(svd.LoadWeaponPart("sniper_rifle_02_all", go => part = go));
		Assert.Equal(BUNDLE + "(Clone)", part.name);
	}

	[Fact]
	public void LowLevelDevice_LoadsTheFixedModels_AndNeedsNoDownload()
	{
		// With 512 set as system memory, the weapon counts as downloaded with nothing fetched. It
		// loads fixed models instead: the SVD gets sniper_rifle_01_all and the G17 gets
		// pistol_body_03.
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_MEMORY", "512");
		AbsGun gun = null;
		WeaponInfo svd = Svd();
		Assert.True(svd.IsDownloaded());
		Assert.True(svd.LoadWeapon(g => gun = g));
		Assert.Equal("sniper_rifle_01_all(Clone)", gun.name);

		WeaponInfo g17 = new WeaponInfo { ID = "WeaponInfo_04", type = WeaponInfo.TYPE_PISTOL, model_id = "pistol_body_01" };
		Assert.True(g17.LoadWeapon(g => gun = g));
		Assert.Equal("pistol_body_03(Clone)", gun.name);
	}

	// Runs frames until the post's coroutine has logged "done".
	string Post(HttpPost post)
	{
		Until(() => log.ToString().Split('\n').Any(l => l.Trim() == "done"));
		// Destroying the object keeps the post out of the frames of later tests; the whole log is
		// returned for matching.
		GameObject.Destroy(post.gameObject);
		return log.ToString();
	}

	[Fact]
	public void HttpPost_PostsTheScore_AndTheLeaderboardAnswersTheRank()
	{
		HttpPost post = new GameObject("leaderboard").AddComponent<HttpPost>();
		// The URL goes straight to the loopback port, which no_proxy keeps direct.
		post.url = "http://127.0.0.1:" + server.Port + "/sniper_shot_api/leaderboard";
		string output = Post(post);
		Assert.Contains("{\"action\":\"set_user_rank\",\"user\":{\"user_id\":\"123456\",\"user_score\":100}}", output);
		Assert.Contains("WWW Ok!: {\"user_id\":\"123456\",\"user_score\":100,\"rank\":1}", output);

		// GetResponseData posts a body of its own and hands back the answer.
		Assert.StartsWith("{\"user_id\":\"777\"", post.GetResponseData("{\"action\":\"set_user_rank\",\"user\":{\"user_id\":\"777\",\"user_score\":500}}", post.url));
	}

	[Fact]
	public void HttpPost_UnreachableLeaderboard_LogsTheError()
	{
		HttpPost post = new GameObject("leaderboard").AddComponent<HttpPost>();
		// A freshly freed port has no listener, so the post's error branch is taken.
		post.url = "http://127.0.0.1:" + NetServer.FreePort() + "/sniper_shot_api/leaderboard";
		string output = Post(post);
		Assert.Contains("WWW Error: ", output);
		Assert.DoesNotContain("WWW Ok!", output);
	}
}
