using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part. It registers the assets, opens the scene it is told, then
/// reads commands from standard input, one a line, and delivers them as engine events or prints
/// what a player sees. Objects are named as in the scene: NAME, NAME#2 for the second of that
/// name, PARENT/CHILD for one below another.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Assets.Register();
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "CarScene");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			try
			{
				Command(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	private static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait": Engine.Run(float.Parse(w[1])); break;
			case "enter": Engine.Touch(Find(w[1]).GetComponent<Collider>(), Find(w[2]).GetComponent<Collider>()); break;
			case "exit": Engine.Untouch(Find(w[1]).GetComponent<Collider>(), Find(w[2]).GetComponent<Collider>()); break;
			case "collide": Engine.Collide(Find(w[1]).GetComponent<Collider>(), Find(w[2]).GetComponent<Collider>()); break;
			case "event": Find(w[1]).SendMessage(w[2]); break;
			case "cars": PrintCars(); break;
			case "texts":
				foreach (Text text in Object.FindObjectsOfType<Text>()) Console.WriteLine(Name(text.gameObject) + ": " + text.text);
				break;
			case "click": Click(Find(w[1])); break;
			case "cell":
				GameObject cell = Find(w[1] + "ScrollView").transform.GetChild(int.Parse(w[2]) - 1).gameObject;
				Click(w[3] == "tap" ? cell : YHUtils.FindGameObjectByName(cell, w[3] == "equip" ? "EquipBtn" : "LevelUpBtn"));
				break;
			case "drag": Drag(float.Parse(w[1]), float.Parse(w[2])); break;
			case "tree": Tree(Find(w[1]), ""); break;
			case "where": Transform t = Find(w[1]).transform; Console.WriteLine(w[1] + " at " + t.position + " angles " + t.eulerAngles + " scale " + t.lossyScale); break;
			case "move": Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
			case "save": Console.WriteLine(Object.FindObjectsOfType<GameWorldMap>()[0].LevelToJson()); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>A click, as the event system delivers it: only on a shown object that takes raycasts.</summary>
	private static void Click(GameObject obj)
	{
		Image image = obj.GetComponent<Image>();
		if (!obj.activeInHierarchy || (image != null && !image.raycastTarget))
		{
			Console.WriteLine("not shown: " + obj.name);
			return;
		}
		foreach (UnityEngine.EventSystems.IPointerClickHandler h in obj.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
	}

	/// <summary>A finger down at x1 on the full-screen event object, moved to x2 in ten steps a frame apart, then up.</summary>
	private static void Drag(float x1, float x2)
	{
		UGUIEvent screen = Object.FindObjectsOfType<UGUIEvent>()[0];
		screen.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x1, 0) });
		for (int i = 1; i <= 10; i++)
		{
			Engine.Frame();
			screen.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x1 + (x2 - x1) * i / 10, 0) });
		}
		screen.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x2, 0) });
	}

	/// <summary>Prints the shown objects below obj: texts, sprites, bar fills and faded groups.</summary>
	private static void Tree(GameObject obj, string indent)
	{
		if (!obj.activeInHierarchy) return;
		string line = indent + obj.name;
		Text text = obj.GetComponent<Text>();
		Image image = obj.GetComponent<Image>();
		CanvasGroup group = obj.GetComponent<CanvasGroup>();
		if (text != null) line += " \"" + text.text + "\"";
		if (image != null && image.sprite) line += " [" + image.sprite.name + "]";
		if (image != null && image.fillAmount < 1) line += " fill " + image.fillAmount.ToString("0.00");
		if (group != null) line += " alpha " + group.alpha;
		Console.WriteLine(line);
		foreach (Transform child in obj.transform) Tree(child.gameObject, indent + "  ");
	}

	private static void PrintCars()
	{
		foreach (Car car in Object.FindObjectsOfType<Car>())
		{
			List<string> open = new List<string>();
			foreach (WeaponHelper helper in car.GetComponentsInChildren<WeaponHelper>())
			{
				if (helper.Open) open.Add(helper.name + " " + helper.mTemplate.key);
			}
			Console.WriteLine(string.Format("{0} {1} HP {2} {3}at {4} open: {5}", Name(car.gameObject), car.IsHost ? "player" : "enemy",
				car.HP, car.die ? "dead " : "", car.transform.position, open.Count > 0 ? string.Join(", ", open) : "none"));
		}
	}

	/// <summary>The name that finds this object: NAME, or NAME#K for the K-th of that name.</summary>
	private static string Name(GameObject obj)
	{
		int k = 0;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go.name == obj.name) k++;
			if (go == obj) break;
		}
		return k > 1 ? obj.name + "#" + k : obj.name;
	}

	private static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		string[] first = parts[0].Split('#');
		int k = first.Length > 1 ? int.Parse(first[1]) : 1;
		GameObject found = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go.name == first[0] && --k == 0) { found = go; break; }
		}
		for (int i = 1; found && i < parts.Length; i++) found = YHUtils.FindGameObjectByNameInAllChildren(found, parts[i]);
		if (!found) throw new ArgumentException("no object " + path);
		return found;
	}
}
