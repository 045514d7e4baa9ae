// The in-process tests' set-up: the data tables loaded once, then an empty world and a new player (job 1) for each test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected static readonly List<string> log = new List<string>();

	static GameTest()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.phoneCountry = "us";
		Engine.output = log.Add;
		// as the host's splash scene: each TextAsset_ field gets the table of its name (PATTER is PATTERN)
		DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
		foreach (FieldInfo f in typeof(DataManager).GetFields().Where(f => f.FieldType == typeof(TextAsset)))
			f.SetValue(data, new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data",
				f.Name.Substring("TextAsset_".Length).Replace("PATTER", "PATTERN") + ".txt"))));
		data.Load();
	}

	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		log.Clear();
		PlayerData._userInfo = new UserInfo();
		PlayerData._petSystem = new MyPetSystem();
		PlayerData._eggSystem = new MyEggSystem();
		PlayerData._stageSystem = new StageSystem();
		PlayerData._characterList = new CharacterSystem();
		PlayerData._characterList.CheckCharacter();
		PlayerData._characterList.CreateCharacter(1);
	}

	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
