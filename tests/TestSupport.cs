using System.Diagnostics;
using jalriNor.Datas.Sqlites.YxSqlite;
using jalriNor.Excel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's start (the host) as its own process on a command script and returns what it printed.</summary>
public static class Host
{
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "sniper-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// A fresh data folder with the database made and the paint's recharge offer off. The main menu opens that offer
	/// 1.5 s after it shows the M24, which it picks at random, over the buttons that a test of something else clicks.
	/// </summary>
	public static string NoRechargeDataDir()
	{
		string dir = NewDataDir();
		YxSqliteOrmHelper orm = new YxSqliteOrmHelper(Path.Combine(dir, "sniper.db"));
		new SniperGenerator().Generate(orm);
		orm.sqliteHelper.ExecuteNonQuery("UPDATE PaintInfo SET recharge=@p0", 0);
		return dir;
	}

	public static string Run(string script, string dataDir = null, IDictionary<string, string> env = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(dataDir ?? NewDataDir());
		if (env != null)
		{
			foreach (KeyValuePair<string, string> pair in env)
			{
				info.Environment[pair.Key] = pair.Value;
			}
		}
		using Process process = Process.Start(info);
		Task<string> output = process.StandardOutput.ReadToEndAsync();
		Task<string> errors = process.StandardError.ReadToEndAsync();
		process.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
		process.StandardInput.Close();
		if (!process.WaitForExit(120000))
		{
			process.Kill(true);
		}
		return output.Result + errors.Result;
	}
}
