using System;
using System.Diagnostics;
using System.IO;

// Runs the player as a person does: its program with a data folder, typed commands on standard input,
// and what it prints on standard output. Each run is its own process, as each start of the game is.
public static class PlayerRun
{
	public static string NewDataDir()
	{
		return Directory.CreateTempSubdirectory("meowcare-").FullName;
	}

	public static string Run(string _dataDir, params string[] _commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(_dataDir);
		start.Environment["LANG"] = "en_US.UTF-8";
		using (Process player = Process.Start(start))
		{
			var errors = player.StandardError.ReadToEndAsync();
			foreach (string command in _commands)
				player.StandardInput.WriteLine(command);
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output + errors.Result;
		}
	}
}
