// The start of the game: builds the scenes in code (Scenes.cs), runs the frame loop and turns typed commands into what a player does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Builds the game from the scene code, then feeds it one typed command per line, echoed with
	/// "&gt; ", until input ends or "quit" is read; it always returns 0 and reports the engine's
	/// exception and error counts.
	/// </summary>
	static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Engine.output = Console.WriteLine;
		// the data's numbers are written with "."; set after the engine has read the machine's country
		System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		// An empty profile path puts the ".dragonknights" save folder under the current directory.
		string save = Path.Combine(home == "" ? "." : home, ".dragonknights");
		string script = null;
		// Each option takes its value from the next argument through ++i, and any other argument
		// is taken as the script, so the last one wins.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--save": save = args[++i]; break;
				case "--seed": Engine.Seed(int.Parse(args[++i])); break;
				case "--country": Engine.phoneCountry = args[++i]; break;
				case "--cheat": Scenes.cheat = true; break;
				default: script = args[i]; break;
			}
		}
		Directory.CreateDirectory(save);
		Engine.persistentDataPath = Path.GetFullPath(save);

		// Register must run first, since it is what makes the First scene loadable.
		Scenes.Register();
		Engine.LoadScene(Scenes.First);

		TextReader input = script == null ? Console.In : new StringReader(File.ReadAllText(script));
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped without being echoed.
			if (line == "" || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (line == "quit")
				break;
			Run(line);
		}
		Console.WriteLine("end: exceptions " + Engine.exceptionCount + ", errors " + Engine.errorCount);
		return 0;
	}

	static void Run(string line)
	{
		// Only the first space separates the command from the rest, which a then splits into
		// words: for "press Menu/Button[1] OnClick 3", w[0] is "press" and a is "Menu/Button[1]",
		// "OnClick", "3".
		string[] w = line.Split(' ', 2);
		string rest = w.Length > 1 ? w[1] : "";
		string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// The invariant culture set in Main means the seconds are written with ".", as in
			// "wait 0.5".
			case "wait": Engine.Run(float.Parse(rest)); break;
			// some of the cheat panel's labels end in a space
			case "gui": Engine.ClickGui(rest); break;
			case "type": Engine.TypeText(rest); break;
			case "touch": Engine.Touch(float.Parse(a[0]), float.Parse(a[1])); break;
			case "release": Engine.Release(); break;
			case "press":
				// A third word that parses as an int is sent as an int, so "press Obj OnSet 3"
				// sends 3. Otherwise every word from the third on is joined into one string.
				GameObject target = Find(a[0]);
				if (target == null)
					Console.WriteLine("no object: " + a[0]);
				else if (a.Length > 2)
					target.SendMessageUpwards(a[1], int.TryParse(a[2], out int n) ? n : (object)string.Join(" ", a.Skip(2)));
				else
					target.SendMessageUpwards(a[1]);
				break;
			case "pos":
				// The ?. turns a missing object into a null transform, so one test covers it.
				Transform t = Find(a[0])?.transform;
				if (t == null)
					Console.WriteLine("no object: " + a[0]);
				else
					Console.WriteLine(a[0] + " at " + t.position.x.ToString("0.0") + " " + t.position.y.ToString("0.0")
						+ (t.lossyScale.x == 1 ? "" : " scale " + t.lossyScale.x.ToString("0.0")));
				break;
			case "show":
				// With no argument, every active root is shown, named with an index where several
				// roots share a name.
				if (a.Length == 0)
					foreach (GameObject root in Children(null))
						Show(root, Named(root, null));
				else if (Find(a[0]) is GameObject top)
					Show(top, a[0]);
				else
					Console.WriteLine("no object: " + a[0]);
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// the active children of t (the roots where t is null)
	static List<GameObject> Children(Transform t)
	{
		var list = new List<GameObject>();
		if (t == null)
			list.AddRange(Engine.Roots());
		else
			for (int i = 0; i < t.childCount; i++)
				list.Add(t.GetChild(i).gameObject);
		// Inactive objects are dropped here, so Find and Show never reach them or anything under
		// them.
		return list.Where(go => go.activeSelf).ToList();
	}

	// "a/b[1]/c": by name from a root, [i] for the i-th of several active same-named ones
	static GameObject Find(string path)
	{
		GameObject go = null;
		foreach (string part in path.Split('/'))
		{
			string name = part;
			int index = 0;
			// A "[" at position 0 does not count as an index, so "Slot[2]" gives name "Slot" and
			// index 2, while "[2]" is looked up as a plain name.
			int open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]"))
			{
				name = part.Substring(0, open);
				index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
			}
			// A null go starts at the roots. ElementAtOrDefault returns null for an index past the
			// matches, which ends the search.
			go = Children(go?.transform).Where(c => c.name == name).ElementAtOrDefault(index);
			if (go == null)
				return null;
		}
		return go;
	}

	/// <summary>
	/// Gives the name Find needs to get back this exact object: the bare name, or "name[i]" with i
	/// its place among the active siblings of that name.
	/// </summary>
	static string Named(GameObject go, Transform parent)
	{
		var same = Children(parent).Where(c => c.name == go.name).ToList();
		return same.Count > 1 ? go.name + "[" + same.IndexOf(go) + "]" : go.name;
	}

	/// <summary>
	/// Prints one line for each listed component the object has, then walks its active children
	/// depth first. An object with none of them prints nothing, but its children are still shown.
	/// </summary>
	static void Show(GameObject go, string path)
	{
		if (go.GetComponent<UILabel>() is UILabel label)
			Console.WriteLine(path + " = " + label.text.Replace("\n", "\\n"));
		if (go.GetComponent<UISprite>() is UISprite sprite)
			Console.WriteLine(path + " = " + sprite.spriteName + (sprite.color.Equals(Color.white) ? "" : " " + sprite.color));
		if (go.GetComponent<UISlider>() is UISlider slider)
			Console.WriteLine(path + " = " + slider.sliderValue.ToString("0.00"));
		if (go.GetComponent<NGUI_FontLocalization>() is NGUI_FontLocalization fonts)
			Console.WriteLine(path + " = " + fonts.font.name);
		if (go.GetComponent<AudioSource>() is AudioSource sound)
			Console.WriteLine(path + " = " + (sound.isPlaying ? "playing" : "stopped") + (sound.mute ? ", muted" : ""));
		foreach (GameObject child in Children(go.transform))
			Show(child, path + "/" + Named(child, go.transform));
	}
}
