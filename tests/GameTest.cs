// The in-process tests' set-up: the data tables loaded once, then an empty world and a new player (job 1) for each test.
using System.Collections.Generic;
using System.Globalization;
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
		DataManager data = Make<DataManager>();
		Scenes.LoadTables(data);
		data.Load();
	}

	protected GameTest()
	{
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

	protected static T Make<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
