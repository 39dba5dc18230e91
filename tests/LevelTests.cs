/*
 * Loads GameScene through World.GameScene and checks the shipped level's elements: a tank that
 * slides across once when the player touches its trigger and kills any car it touches, a trap that
 * hurts and is thrown, a one-time tutorial that slows time, enemies fighting with their weapons,
 * and a JSON save that matches the shipped level. Contact is driven by Engine.Touch, Untouch and
 * Collide between a car's body collider and an element's collider, and Engine.Run advances time.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Takes the first element of that type under the map.
	/// </summary>
	private static T Element<T>(GameWorldMap map) where T : MapElement { return map.GetComponentsInChildren<T>()[0]; }

	[Fact]
	public void TankSlidesOnceOnThePlayersTouchAndKillsWhatItTouches()
	{
		GameWorldMap map = World.GameScene();
		MapElementTank tank = Element<MapElementTank>(map);
		Assert.Equal(3, tank.RunTime);
		Assert.Equal(-10, tank.Tank.localPosition.x);
		Assert.Equal(new Vector3(20, 2, 4), tank.GetComponent<BoxCollider>().size);
		CarAI enemy = map.GetComponentsInChildren<CarAI>()[0];
		// An enemy entering the trigger does not start the tank.
		Engine.Touch(World.Body(enemy), tank.GetComponent<Collider>());
		Engine.Run(1);
		Assert.Equal(-10, tank.Tank.localPosition.x);

		CarHost car = map.mHost;
		Engine.Touch(World.Body(car), tank.GetComponent<Collider>());
		// The player's touch fires Go, and the tank slides 20 units in RunTime 3 s, so after 1.5 s
		// it is at -10 + 20 × 1.5 / 3 = 0.
		Assert.Equal("Go", tank.GetComponent<Animator>().triggers[0]);
		Engine.Run(1.5f);
		Assert.Equal(0, tank.Tank.localPosition.x, 1);
		// Leaving and re-entering does not restart the slide; it finishes at 10 and fires Stop,
		// and the two triggers show it ran once.
		Engine.Untouch(World.Body(car), tank.GetComponent<Collider>());
		Engine.Touch(World.Body(car), tank.GetComponent<Collider>());
		Engine.Run(1.6f);
		Assert.Equal(10, tank.Tank.localPosition.x, 3);
		Assert.Equal(new[] { "Go", "Stop" }, tank.GetComponent<Animator>().triggers.ToArray());

		// Touching the tank itself kills the player, moves it to (0, 0.5, 50) and shows the
		// message; an enemy dies the same way.
		Engine.Touch(World.Body(car), tank.Tank.GetComponent<Collider>());
		Assert.True(car.die);
		Assert.Equal(new Vector3(0, 0.5f, 50), car.transform.position);
		Assert.Equal("Run over by the tank", Object.FindObjectsOfType<Text>()[0].text);
		Engine.Touch(World.Body(enemy), tank.Tank.GetComponent<Collider>());
		Assert.True(enemy.die);
	}

	[Fact]
	public void SavedLevelHoldsEachLoadedElementOnce()
	{
		GameWorldMap map = World.GameScene();
		Assert.Equal(200, Element<MapElementTerminal>(map).transform.localPosition.z);
		// Equal counts plus a match on every shipped key show that each element is saved once;
		// extra keys in the saved data are not checked.
		JsonData saved = JsonMapper.ToObject(map.LevelToJson());
		JsonData shipped = JsonMapper.ToObject(Resources.Load<TextAsset>("Level1").text);
		Assert.Equal(shipped.Count, saved.Count);
		for (int i = 0; i < shipped.Count; i++)
		{
			foreach (string key in shipped[i].Keys)
			{
				Assert.Equal(shipped[i][key].ToString(), saved[i][key].ToString());
			}
		}
	}

	[Fact]
	public void TrapHitsUpToEffectTimesAndIsThrown()
	{
		GameWorldMap map = World.GameScene();
		MapElementTrap trap = Element<MapElementTrap>(map);
		CarHost car = map.mHost;
		CarAI enemy = map.GetComponentsInChildren<CarAI>()[0];
		// The trap reacts to Collide, not Touch: it damages the car and is thrown upward at 9.
		Engine.Collide(World.Body(car), trap.GetComponent<Collider>());
		Assert.Equal(150, car.HP);
		Assert.Equal(9, trap.GetComponent<Rigidbody>().velocity.y);
		Engine.Collide(World.Body(enemy), trap.GetComponent<Collider>());
		Assert.Equal(50, enemy.HP);
		// The third hit does nothing because the trap's hits are used up.
		Engine.Collide(World.Body(car), trap.GetComponent<Collider>());
		Assert.Equal(150, car.HP);
	}

	[Fact]
	public void TrapTutorialSlowsTimeOnceAndStaysDone()
	{
		GameWorldMap map = World.GameScene();
		Collider tutorial = Element<MapElementTrapTutorial>(map).GetComponent<Collider>();
		CarAI enemy = map.GetComponentsInChildren<CarAI>()[0];
		// An enemy does not trigger the tutorial; the player does, which slows time to 0.15 and
		// shows the tip.
		Engine.Touch(World.Body(enemy), tutorial);
		Assert.Equal(1, Time.timeScale);
		Engine.Touch(World.Body(map.mHost), tutorial);
		Assert.Equal(0.15f, Time.timeScale);
		Assert.Equal("Tutorial: steer clear of the trap!", Object.FindObjectsOfType<Text>()[0].text);
		// The slowdown ends between 3.9 and 4.1 s of Run time.
		Engine.Run(3.9f);
		Assert.Equal(0.15f, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(1, Time.timeScale);
		// Leaving removes the tip, and the saved trap state marks the tutorial as done.
		Engine.Untouch(World.Body(map.mHost), tutorial);
		Assert.Empty(Object.FindObjectsOfType<Text>());
		Assert.True(TutorialHelper.GetTrapState());

		// The scene reloads without NewMap, so saved prefs survive and the tutorial does not play
		// again.
		SceneManager.LoadScene("GameScene");
		map = GameManager.getInstance().GetGameScene().mGameWorldMap;
		Engine.Touch(World.Body(map.mHost), Element<MapElementTrapTutorial>(map).GetComponent<Collider>());
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Object.FindObjectsOfType<Text>());
	}

	[Fact]
	public void LevelEnemiesAndThePlayerFightWithTheirWeapons()
	{
		GameWorldMap map = World.GameScene();
		CarHost car = map.mHost;
		CarAI enemy = map.GetComponentsInChildren<CarAI>()[0];
		Assert.Equal(new Vector3(0, 0, 10), enemy.transform.position);
		// Zone contact first opens or readies each weapon, a frame passes, and then attack-area
		// contact lets hits land.
		Engine.Touch(World.Body(enemy), World.Zone(car, "1L:1"));
		Engine.Touch(World.Body(car), World.Zone(enemy, "2R:1"));
		Engine.Frame();
		Engine.Touch(World.Body(enemy), World.Area(car, "1L:1"));
		Engine.Touch(World.Body(car), World.Area(enemy, "2R:1"));
		Engine.Run(0.55f);
		Assert.Equal(68, enemy.HP);
		Assert.Equal(168, car.HP);
	}
}
