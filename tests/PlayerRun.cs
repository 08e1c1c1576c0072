using System;
using System.Diagnostics;
using System.IO;

// Runs the player as a person does: its program with a data folder, typed commands on standard input,
// and what it prints on standard output. Each run is its own process, as each start of the game is.
public static class PlayerRun
{
	public static string NewDataDir()
	{
		// Each call makes a new, uniquely named folder; nothing here deletes it.
		return Directory.CreateTempSubdirectory("meowcare-").FullName;
	}

	public static string Run(string _dataDir, params string[] _commands)
	{
		return RunWith(_dataDir, "en_US.UTF-8", new string[0], _commands);
	}

	// the device's language (LANG) and the player's options (--offline, --version V, --debug) given
	public static string RunWith(string _dataDir, string _lang, string[] _options, params string[] _commands)
	{
		return Start(null, _dataDir, _lang, _options, _commands);
	}

	// on a date: the device's clock starts at _date ("2019-12-24 10:00:00"), set by Debian's faketime
	public static string RunOn(string _date, string _dataDir, params string[] _commands)
	{
		return Start(_date, _dataDir, "en_US.UTF-8", new string[0], _commands);
	}

	static string Start(string _date, string _dataDir, string _lang, string[] _options, string[] _commands)
	{
		ProcessStartInfo start = new ProcessStartInfo(_date == null ? "dotnet" : "faketime")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		if (_date != null)
		{
			start.ArgumentList.Add("-f");
			// The @ form starts the clock at that moment and lets it run on from there.
			start.ArgumentList.Add("@" + _date);
			start.ArgumentList.Add("dotnet");
			// Only the wall clock is shifted; the monotonic clock used by the runtime's timers and
			// waits stays real.
			start.Environment["FAKETIME_DONT_FAKE_MONOTONIC"] = "1";
		}
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add("--data");
		start.ArgumentList.Add(_dataDir);
		foreach (string option in _options)
			start.ArgumentList.Add(option);
		start.Environment["LANG"] = _lang;
		// LC_ALL would override LANG, so it is removed for the chosen language to apply.
		start.Environment.Remove("LC_ALL");
		using (Process player = Process.Start(start))
		{
			// Error output drains in the background so a full error pipe cannot stall the player
			// while input is written and output read.
			var errors = player.StandardError.ReadToEndAsync();
			foreach (string command in _commands)
				player.StandardInput.WriteLine(command);
			// Closing input ends the command list, and output is read to its end, so the run lasts
			// until the player closes its output.
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			// Errors come after all output, not interleaved with it.
			return output + errors.Result;
		}
	}
}
