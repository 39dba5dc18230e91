using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The editor's assets that the code loads, registered with Resources under their paths: each holds
/// only the named children and components the code looks up. Models and art are not here.
/// </summary>
public static class Assets
{
	public static GameObject Make(string name, Transform parent, params System.Type[] components)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.SetParent(parent, false);
		foreach (System.Type t in components) obj.AddComponent(t);
		return obj;
	}

	private static GameObject Prefab(string path, params System.Type[] components)
	{
		GameObject obj = Make(path.Substring(path.LastIndexOf('/') + 1), null, components);
		Resources.Register(path, obj);
		return obj;
	}

	/// <summary>Registers the assets and the scenes, each built as the editor saved it.</summary>
	public static void Register()
	{
		SceneManager.Register("LoadingScene", () => Make("LoadingScene", null, typeof(LoadingScene)));
		SceneManager.Register("GameScene", () =>
		{
			GameObject scene = new GameObject("GameScene");
			Make("CarRoot", scene.transform, typeof(GameWorldMap));
			scene.AddComponent<GameScene>();
		});
		foreach (string car in new string[] { "car_01", "car_02", "car_03" })
		{
			GameObject root = Prefab("Entities/Car/" + car, typeof(MeshCollider), typeof(Rigidbody));
			root.layer = LayerMask.NameToLayer("CarBody");
			Transform wheels = Make("WheelColliders", Make("CarWheels", root.transform).transform).transform;
			for (int i = 1; i <= 4; i++) Make("Wheel" + i, wheels, typeof(WheelCollider));
		}
		foreach (string weapon in new string[] { "w101", "w102", "w201", "w202", "w203", "w301", "w302" })
		{
			GameObject root = Prefab("Entities/Weapon/" + weapon, typeof(Animator), typeof(WeaponSoundEffect));
			GameObject area = Make("AttackArea", root.transform, typeof(BoxCollider));
			area.GetComponent<BoxCollider>().isTrigger = true;
			Make("HitPos", area.transform).transform.localPosition = new Vector3(0, 0.5f, 1);
			if (weapon == "w201" || weapon == "w202")
			{
				root.GetComponent<WeaponSoundEffect>().HitEffect = "2001";
				Make("FirePos01", root.transform);
				Make("FirePos02", root.transform);
			}
			if (weapon == "w301") Make("FirePos", root.transform);
		}
		Prefab("Entities/MapElement/Terminal/terminal_01", typeof(MapElementTerminal), typeof(BoxCollider));
		Prefab("Entities/MapElement/Trap/trap_tutorial", typeof(MapElementTrapTutorial), typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;
		GameObject trap = Prefab("Entities/MapElement/Trap/trap_01", typeof(MapElementTrap), typeof(BoxCollider), typeof(Rigidbody));
		trap.GetComponent<MapElementTrap>().AP = 30;
		trap.GetComponent<MapElementTrap>().EffectTimes = 2;
		GameObject tank = Prefab("Entities/MapElement/Tank/tank_01", typeof(MapElementTank), typeof(BoxCollider), typeof(Animator));
		tank.GetComponent<BoxCollider>().isTrigger = true;
		tank.GetComponent<MapElementTank>().Tank = Make("Tank", tank.transform, typeof(BoxCollider)).transform;
		Make("RebornPos", tank.transform);
		Make("Text", Prefab("UI/Prefabs/GameScene/TutorialTrap").transform, typeof(Text)).GetComponent<Text>().text = "Tutorial: steer clear of the trap!";
		foreach (string effect in new string[] { "hit_01", "hit_02", "fire_01", "fire_02", "fire_03", "levelup" })
		{
			Prefab("Entities/Effect/" + effect, typeof(ParticleSystem));
		}
	}
}
