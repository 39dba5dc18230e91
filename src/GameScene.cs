using UnityEngine;

/// <summary>
/// The race: the player's car (the trial car while one is set, else the used car), the level the
/// player has reached with its enemy cars, and the tutorial boards.
/// </summary>
public class GameScene : SceneBase
{
    public GameWorldMap mGameWorldMap;
    private GameObject mTutorialBoard;

    protected override void Awake()
    {
        base.Awake();
        GameManager.getInstance().SetGameScene(this);
        mGameWorldMap = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CarRoot").GetComponent<GameWorldMap>();
        GameManager.getInstance().RootParent3D = mGameWorldMap.transform;

        CarHost.Create(HostTemplate.Tem(string.Format("{0:D4}", CarIndexHelper.GetUsed(true))), mGameWorldMap);

        LevelInfoTemplate level = LevelInfoTemplate.Tem(GameManager.getInstance().GetLevel());
        mGameWorldMap.LoadLevel(level.JsonName);
        string[] ais = level.AIs.Split(',');
        for (int i = 0; i < ais.Length; i++)
        {
            if (ais[i] == string.Empty) continue;
            // Enemies start one after another along the road ahead of the player.
            CarAI car = CarAI.Create(AITemplate.Tem(ais[i]), mGameWorldMap);
            car.transform.localPosition = new Vector3(0, 0, 10 * (i + 1));
        }
    }

    /// <summary>
    /// Shows the tutorial board of that name (the prefab UI/Prefabs/GameScene/Tutorial&lt;name&gt;).
    /// </summary>
    public void ShowTutorialBoard(string name)
    {
        mTutorialBoard = YHUtils.Instantiate("UI/Prefabs/GameScene/Tutorial" + name, transform);
    }

    /// <summary>
    /// Ends the trap tutorial for good: the board goes, time runs at full speed again, and the
    /// state is saved.
    /// </summary>
    public void FinishTutorialTrap()
    {
        TutorialHelper.SetTrapState(true);
        Time.timeScale = 1;
        if (mTutorialBoard)
        {
            Destroy(mTutorialBoard);
        }
    }
}
