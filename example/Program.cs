// The start: does the host's part that Unity's player and the game's scene would do. It creates the scene's objects
// in code, sets their [SerializeField] fields by reflection as Unity's loader does, runs frames, feeds input read
// from standard input and prints a line of what the screen shows.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	// Input lines: s (hold S for a frame), a button's name (clicks it), N (runs N frames).
	public static void Main (string[] args) {
		Build(args.Length > 0 ? int.Parse(args[0]) : 10);
		Engine.Step();
		Console.WriteLine(Screen());
		for (string line; (line = Console.ReadLine()) != null; Console.WriteLine(Screen())) {
			line = line.Trim();
			if (line == "s") Engine.Step(KeyCode.S);
			else if (int.TryParse(line, out int frames)) for (int i = 0; i < frames; i++) Engine.Step();
			else Find<Button>(line).onClick.Invoke();
		}
	}

	// The scene's objects, in the order that they are updated.
	public static void Build (int pins) {
		Engine.NewScene();
		GameObject ui = new GameObject("UI");
		GameObject spawner = new GameObject("pinSpawner");
		GameObject ball = new GameObject("ball");
		ball.transform.position = new Vector3(0, 0, -20);
		ball.AddComponent<Rigidbody>();
		GameObject lane = new GameObject("gutter");
		lane.AddComponent<gatterSafe>();
		GameObject widget = new GameObject("widget");
		widget.SetActive(false);
		GameParameter parameter = new GameObject("GameParameter").AddComponent<GameParameter>();
		BallController ballController = Set(ball.AddComponent<BallController>(), ("gameParameter", parameter));
		OptionController option = Set(new GameObject("option").AddComponent<OptionController>(), ("widget", widget));
		GameRuler ruler = new GameObject("GameRuler").AddComponent<GameRuler>();
		Set(new GameObject("UserHelper").AddComponent<UserHelper>(), ("gameParameter", parameter));
		new GameObject("viewer").AddComponent<RotateViewer>();

		// The pin prefab is an asset, not in the scene.
		GameObject pin = new GameObject("pin");
		pin.AddComponent<pinScript>();
		pin.AddComponent<Rigidbody>();
		Engine.objects.Remove(pin);

		pinSpawner pinSpawner = Set(spawner.AddComponent<pinSpawner>(), ("pinPrefab", pin), ("ballObj", ball), ("Ruler", ruler),
			("gatterlane", lane), ("PinSetPos", Vector3.zero), ("nNextPin", pins));
		Set(ruler, ("spawner", pinSpawner), ("gameParameter", parameter), ("ballObj", ball));
		Set(ui.AddComponent<UIController>(), ("menuOpenButton", Add<Button>("menu")), ("activeDeathblowButton", Add<Button>("deathblow")),
			("gatterOnOffButton", Add<Button>("gatter")), ("helperButton", Add<Button>("helper")),
			("showScoreBoardButton", Add<Button>("scoreboard")), ("strike", Add<Text>("strike")), ("combo", Add<Text>("combo")),
			("score", Add<Text>("score")), ("gameParameter", parameter), ("optionController", option),
			("ballController", ballController), ("gatterLane", lane), ("gatterOnOff", true));
	}

	public static string Screen () {
		pinSpawner spawner = Find<pinSpawner>("pinSpawner");
		Transform lane = Find<Transform>("gutter");
		Vector3 face = Find<Transform>("viewer").rotation * new Vector3(0, 0, 1);
		return $"{Find<Text>("strike").text,-6} | {Find<Text>("combo").text} | {Find<Text>("score").text}"
			+ $" | pins standing {spawner.GetStandPins()} of {spawner.NowGamePinNum()} | ball z {Find<Transform>("ball").position.z:F2}"
			+ $" | gutter {Shown(lane.gameObject)} z {lane.position.z:F2} | option {Shown(GameObject.Find("widget"))}"
			+ $" | viewer faces ({face.x:F2}, {face.z:F2})";
	}

	static string Shown (GameObject obj) => obj.activeSelf ? "shown" : "hidden";

	static T Find<T> (string name) => GameObject.Find(name).GetComponent<T>();

	static T Add<T> (string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	static T Set<T> (T component, params (string name, object value)[] fields) {
		foreach ((string name, object value) in fields) {
			typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
		}
		return component;
	}
}
