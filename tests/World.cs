/*
 * Builds the fresh state each test starts from and finds scene objects, UI parts and car parts by
 * name. NewMap registers assets once and then clears the scene, the GameManager object, saved
 * PlayerPrefs and the time scale, restores English and makes a new CarRoot map; GameScene and
 * Garage go through NewMap and then load their scene. The weapon lookups find a helper by its
 * placement name, its zone collider on the helper itself and its hit collider in AttackArea under
 * WeaponObj.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A fresh scene with the start's assets and no saved state, and lookups of a car's parts.
/// </summary>
public static class World
{
	/// <summary>
	/// Assets are registered only on the first call, and later calls reuse them.
	/// </summary>
	private static bool sRegistered;

	public static GameWorldMap NewMap()
	{
		if (!sRegistered) Assets.Register();
		sRegistered = true;
		Engine.ClearScene();
		// Removing GameManager's object drops fields such as NewOpenCarIndex and TrialCarIndex set
		// by an earlier test.
		Object.Destroy(GameManager.getInstance().gameObject);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		// Tables reload only when LANG was changed, since Reset reloads every table.
		if (System.Environment.GetEnvironmentVariable("LANG") != "en_US.UTF-8")
		{
			System.Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
			ConfigManager.Reset();
		}
		// Garage lookups find the shown car through this CarRoot name.
		return new GameObject("CarRoot").AddComponent<GameWorldMap>();
	}

	/// <summary>Opens the game scene as the start does, and gives its world map.</summary>
	public static GameWorldMap GameScene()
	{
		NewMap();
		SceneManager.LoadScene("GameScene");
		return GameManager.getInstance().GetGameScene().mGameWorldMap;
	}

	/// <summary>Opens the garage as the start does and runs its first frame.</summary>
	public static CarScene Garage()
	{
		NewMap();
		SceneManager.LoadScene("CarScene");
		Engine.Frame();
		return Object.FindObjectsOfType<CarScene>()[0];
	}

	public static GameObject Find(string name)
	{
		// Returns the first object with that name in Engine.SceneObjects order, or null if none
		// matches.
		foreach (GameObject go in Engine.SceneObjects()) if (go.name == name) return go;
		return null;
	}

	/// <summary>
	/// The click handler receives no pointer data.
	/// </summary>
	public static void Click(GameObject button) { button.GetComponent<CustomButton>().OnPointerClick(null); }

	public static void Click(string name) { Click(Find(name)); }

	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	/// <summary>
	/// n counts from 1.
	/// </summary>
	public static GameObject Cell(string list, int n) { return Find(list + "ScrollView").transform.GetChild(n - 1).gameObject; }

	public static CarHost Host(GameWorldMap map, string key = "0001")
	{
		return CarHost.Create(HostTemplate.Tem(key), map);
	}

	/// <summary>An enemy car placed at x.</summary>
	public static CarAI Enemy(GameWorldMap map, float x, string key = "A1")
	{
		CarAI car = CarAI.Create(AITemplate.Tem(key), map);
		car.transform.position = new Vector3(x, 0, 0);
		return car;
	}

	/// <summary>
	/// A car's body is its MeshCollider, which is why the weapon tests use a MeshCollider for a
	/// rock that is not a car.
	/// </summary>
	public static Collider Body(Car car) { return car.GetComponent<MeshCollider>(); }

	public static WeaponHelper Weapon(Car car, string placement)
	{
		return YHUtils.FindGameObjectByName(car.gameObject, placement).GetComponent<WeaponHelper>();
	}

	public static Collider Zone(Car car, string placement) { return Weapon(car, placement).GetComponent<Collider>(); }

	public static Collider Area(Car car, string placement)
	{
		return YHUtils.FindComponent<Collider>(Weapon(car, placement).WeaponObj, "AttackArea");
	}

	public static string LastTrigger(Car car, string placement)
	{
		Animator ani = Weapon(car, placement).WeaponAni;
		// Null when the animator has not been triggered yet.
		return ani.triggers.Count > 0 ? ani.triggers[ani.triggers.Count - 1] : null;
	}
}
