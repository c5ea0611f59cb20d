using UniRx;
using UnityEngine;
using VELLETO;

/// <summary>
/// The game's start: loads the saves on Awake, starts each run and ends it on the fail event.
/// </summary>
public class MainManager : MonoBehaviour
{
    public static MainManager Instance;

    [Header("Save templates")]
    public DataStore dataStoreTemplate;
    public UnlockDataStore unlockDataStoreTemplate;
    public CarCfgDic carCfgDic;
    public CarCfgDic bgCfgDic;

    [Header("Run")]
    public GameStatus gameStatus;
    public IntValue scoreValue;

    [Header("Menus")]
    public GameObject menuObj;
    public GameObject[] subMenus;
    public MenuGameOver gameOverPrefab;

    private MenuGameOver gameOver;

    void Awake()
    {
        Instance = this;
        DataStore.LoadFromJSONorDefault(dataStoreTemplate);
        UnlockDataStore.LoadFromJSONorDefault(unlockDataStoreTemplate);
        DataStore.Instance.AppendCarData(carCfgDic);
        UnlockDataStore.Instance.AppendBgData(bgCfgDic);
        UnlockDataStore.Instance.SaveLoginTime();

        gameStatus.gameEvent.Where(e => e == GameEvent.animFailStart).Subscribe(_ => EndRun()).AddTo(this);
    }

    /// <summary>
    /// LoadingUI covers the screen between PreLoading and PostLoading while the run is set up.
    /// </summary>
    public void InitStart()
    {
        MessageBroker.Default.Publish(GameState.PreLoading);
        HideMenus();
        menuObj.SetActive(false);
        scoreValue.prop.Value = 0;
        gameStatus.gameState.Value = GameState.InLevel;
        gameStatus.gameEvent.OnNext(GameEvent.playerStart);
        MessageBroker.Default.Publish(GameState.PostLoading);
    }

    public void SwitchMenu()
    {
        HideMenus();
        menuObj.SetActive(true);
    }

    void HideMenus()
    {
        foreach (GameObject menu in subMenus)
        {
            menu.SetActive(false);
        }
        if (gameOver != null)
        {
            Destroy(gameOver.gameObject);
        }
    }

    /// <summary>
    /// A new game-over screen each run, since it counts the run in its Start.
    /// </summary>
    void EndRun()
    {
        int score = scoreValue.prop.Value;
        if (score > Utils.bestScore)
        {
            Utils.bestScore = score;
        }
        if (SocialManager.Instance != null)
        {
            SocialManager.Instance.ReportScore(score);
        }
        gameOver = Instantiate(gameOverPrefab);
        gameOver.gameObject.SetActive(true);
    }
}
