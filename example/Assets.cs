/*
 * Builds the objects the game code looks up at run time. Register hands SceneManager a builder for
 * each scene name and registers prefab objects with Resources by path, so it must run before any
 * scene loads or prefab is instantiated, as Program does. Make creates a named object, parents it
 * and adds components. Prefab uses Make for an unparented root named after its path. The
 * hierarchies carry the child names that name lookups elsewhere expect, so renaming a child here
 * breaks those lookups.
 */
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
		// With worldPositionStays false, the child keeps its local position, rotation and scale
		// rather than its world ones.
		if (parent != null) obj.transform.SetParent(parent, false);
		foreach (System.Type t in components) obj.AddComponent(t);
		return obj;
	}

	private static GameObject Prefab(string path, params System.Type[] components)
	{
		// The object takes the last path segment as its name, so "Entities/Car/car_01" gives
		// "car_01". A path with no slash gives the whole path, since LastIndexOf returns -1 and -1
		// + 1 is 0.
		GameObject obj = Make(path.Substring(path.LastIndexOf('/') + 1), null, components);
		Resources.Register(path, obj);
		return obj;
	}

	/// <summary>Registers the assets and the scenes, each built as the editor saved it.</summary>
	public static void Register()
	{
		SceneManager.Register("LoadingScene", () => Make("LoadingScene", null, typeof(LoadingScene)));
		SceneManager.Register("CarScene", BuildCarScene);
		SceneManager.Register("GameScene", () =>
		{
			GameObject scene = new GameObject("GameScene");
			// CarRoot must exist before GameScene is added, because Unity runs GameScene.Awake
			// during AddComponent and Awake looks CarRoot up by name.
			Make("CarRoot", scene.transform, typeof(GameWorldMap));
			scene.AddComponent<GameScene>();
		});
		foreach (string car in new string[] { "car_01", "car_02", "car_03" })
		{
			GameObject root = Prefab("Entities/Car/" + car, typeof(MeshCollider), typeof(Rigidbody));
			root.layer = LayerMask.NameToLayer("CarBody");
			// Builds root/CarWheels/WheelColliders with Wheel1 to Wheel4 below it;
			// CarHost.CarWheels finds the CarWheels child by name.
			Transform wheels = Make("WheelColliders", Make("CarWheels", root.transform).transform).transform;
			for (int i = 1; i <= 4; i++) Make("Wheel" + i, wheels, typeof(WheelCollider));
		}
		foreach (string weapon in new string[] { "w101", "w102", "w201", "w202", "w203", "w301", "w302" })
		{
			GameObject root = Prefab("Entities/Weapon/" + weapon, typeof(Animator), typeof(WeaponSoundEffect));
			GameObject area = Make("AttackArea", root.transform, typeof(BoxCollider));
			area.GetComponent<BoxCollider>().isTrigger = true;
			Make("HitPos", area.transform).transform.localPosition = new Vector3(0, 0.5f, 1);
			// Only w201 and w202 get a hit effect key and two fire points; w301 gets one FirePos,
			// and the other weapons get none.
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
		// The tank's Tank field holds its child Tank, which has its own box collider beside the
		// trigger box on the root.
		tank.GetComponent<MapElementTank>().Tank = Make("Tank", tank.transform, typeof(BoxCollider)).transform;
		Make("RebornPos", tank.transform);
		// The path matches what GameScene.ShowTutorialBoard("Trap") instantiates; the board has
		// one Text child carrying the message.
		Make("Text", Prefab("UI/Prefabs/GameScene/TutorialTrap").transform, typeof(Text)).GetComponent<Text>().text = "Tutorial: steer clear of the trap!";
		Prefab("UI/Prefabs/CarScene/CarPageArrow", typeof(Image), typeof(CustomButton), typeof(CanvasGroup));
		Make("cover", Prefab("UI/Prefabs/CarScene/CarPageIndex", typeof(Image)).transform, typeof(Image));
		// Program's cell command reaches EquipBtn and LevelUpBtn of a cell by these names.
		GameObject cell = Prefab("UI/Prefabs/CarScene/WeaponItem", typeof(Image), typeof(CustomButton));
		Make("Icon", cell.transform, typeof(Image));
		Make("Selected", cell.transform);
		Make("Equiped", cell.transform);
		Make("LevelLabel", cell.transform, typeof(Text));
		Make("EquipBtn", cell.transform, typeof(Image), typeof(CustomButton));
		Make("LevelUpBtn", cell.transform, typeof(Image), typeof(CustomButton));
		foreach (string effect in new string[] { "hit_01", "hit_02", "fire_01", "fire_02", "fire_03", "levelup" })
		{
			// GameManager.PlayITOEffect instantiates these by name under Entities/Effect.
			Prefab("Entities/Effect/" + effect, typeof(ParticleSystem));
		}
	}

	/// <summary>
	/// The garage: only the objects CarScene looks up by name, with the components it fetches.
	/// </summary>
	private static void BuildCarScene()
	{
		GameObject scene = new GameObject("CarScene");
		Transform root = scene.transform;
		Make("MainCamera", root, typeof(Camera));
		Make("CarRoot", root, typeof(GameWorldMap), typeof(DG.Tweening.DOTweenAnimation));
		Make("Cylinder001", root, typeof(DG.Tweening.DOTweenAnimation));
		Make("ParticlePos", root);
		Make("EventSystem", root, typeof(UnityEngine.EventSystems.EventSystem), typeof(UnityEngine.EventSystems.StandaloneInputModule));
		// Canvas is given a RectTransform here, which is what lets the next line cast its
		// transform to RectTransform.
		Transform canvas = Make("Canvas", Make("UIRoot", root).transform, typeof(RectTransform)).transform;
		((RectTransform)canvas).sizeDelta = new Vector2(1080, 1920);
		// Program.Drag sends its pointer events to the first UGUIEvent it finds, and in this scene
		// this is the only one.
		Make("FullScreenEvent", canvas, typeof(UGUIEvent));
		Transform top = Make("TopLayer", canvas).transform;
		foreach (string flag in new string[] { "FRFlag", "LRFlag", "TFlag" })
		{
			Transform f = Make(flag, top).transform;
			Make("Icon", f, typeof(Image));
			Make("DefaultIcon", f, typeof(Image));
		}
		Make("CashLabel", top, typeof(Text));
		Make("DiamondLabel", top, typeof(Text));
		Make("BackBtn", top, typeof(Image), typeof(CustomButton));
		Make("NameLabel", Make("NameBg", canvas).transform, typeof(Text));
		Transform stars = Make("StarLayer", canvas).transform;
		for (int i = 1; i <= 5; i++) Make("Star" + i, stars, typeof(Image));
		Make("StarLabel", canvas, typeof(Text));
		Transform attributes = Make("AttributeLayer", canvas, typeof(RectTransform)).transform;
		foreach (string a in new string[] { "HP", "GS" })
		{
			Make(a + "NameLabel", attributes, typeof(Text));
			Make(a + "CountLabel", attributes, typeof(Text));
			// Each attribute gets four bar images named by prefix, for example HPUpIcon, HPUpPro,
			// HPCurPro and HPDownPro.
			foreach (string bar in new string[] { "UpIcon", "UpPro", "CurPro", "DownPro" }) Make(a + bar, attributes, typeof(Image));
		}
		Transform pages = Make("PageBtnLayer", canvas).transform;
		Transform weapons = Make("WeaponLayer", canvas).transform;
		string[] labels = { "@2010", "@2011", "@2012" };
		string[] lists = { "FR", "LR", "T" };
		// The labels and lists arrays pair by index: i = 0 gives FRBtn with a text child @2010,
		// plus FRScrollLayer/FRScrollView, which Program's cell command reaches as FR.
		for (int i = 0; i < 3; i++)
		{
			Make(labels[i], Make(lists[i] + "Btn", pages, typeof(Image), typeof(CustomButton)).transform, typeof(Text));
			Make(lists[i] + "ScrollView", Make(lists[i] + "ScrollLayer", weapons).transform, typeof(ScrollRectSwapperGrid));
		}
		Make("CarPageLayer", canvas);
		Make("CUnlockLevelLabel", Make("CUnlockLevel", canvas).transform, typeof(Text));
		Transform unlock = Make("CUnlockAds", canvas).transform;
		Make("CUnlockAdsLabel", unlock, typeof(Text));
		Make("GotLabel", unlock, typeof(Text));
		Make("TrialLabel", unlock, typeof(Text));
		foreach (string button in new string[] { "CGotBtn", "CDiamondBtn", "CAdsBtn" })
		{
			// Each button gets a Text child named after it, for example CGotBtn/CGotBtnLabel.
			Make(button + "Label", Make(button, unlock, typeof(Image), typeof(CustomButton)).transform, typeof(Text));
		}
		// CarScene is added last so that its Awake, which runs during AddComponent, finds every
		// object built above.
		scene.AddComponent<CarScene>();
	}
}
