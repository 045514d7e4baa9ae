// Runs the built host (host.dll beside the tests) on a script of typed commands, with a save folder and seed 1; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

static class HostRun
{
	public static string Run(string script, string save = null, params string[] options)
	{
		string own = save == null ? Directory.CreateTempSubdirectory("dk-save").FullName : null;
		save ??= own;
		string file = Path.GetTempFileName();
		File.WriteAllText(file, script);
		var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "host.dll"), "--save", save, "--seed", "1" }.Concat(options).Append(file))
			start.ArgumentList.Add(a);
		using Process p = Process.Start(start);
		var output = p.StandardOutput.ReadToEndAsync();
		var error = p.StandardError.ReadToEndAsync();
		if (!p.WaitForExit(120000))
			p.Kill(true);
		string text = output.Result + error.Result;
		File.Delete(file);
		if (own != null)
			Directory.Delete(own, true);
		Assert.DoesNotContain("[Exception]", text);
		Assert.Contains("end: exceptions 0,", text);
		return text;
	}
}
