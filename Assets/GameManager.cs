using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public bool InsertialAdsCalled { get; set; }

    public enum GameScene
    {
        Daytime,
        Night,
        GameOver
    }

    //constant
    private const string SCENE_PREFAB_FOLDER = "Prefabs/Scene/";

    //static params
    public static int PATIENTS_PER_DAY = 3;
    public static int INIT_GOLD = 100;
    public static int MAX_HP = 100;

    //instance: for singleton
    private static GameManager instance;        // a static value to store a reference to this game manager


    // Prefab for Day-time scene
    public DaytimeManager daytimePrefab;
    public NightManager nightPrefab;

    // Prefab for GameOver scene
    public GameObject gameOverPrefab;

    //Public functions
    public static GameManager Instance
    {
        get { return instance; }
    }

    [RuntimeInitializeOnLoadMethod]
    static void GameInitProcess()
    {
        Application.targetFrameRate = 60;
        print("Game manager instantiated!");
    }


    //private functions
    void Awake()
    {
        instance = this;

        //this is for ui scaling : to fit in all screen size
        Camera.main.orthographicSize = 3.2f / ((float)Screen.width / (float)Screen.height);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        GameStatusManager.instance.Init();   //Avoid certain void called before assigning value.
        DaytimeManager.instance.Init();
        yield return null;
    }

    public void SwitchScene(GameScene targetScene)
    {
        switch (targetScene)
        {
            case GameScene.Daytime:
                DaytimeManager objDay = Instantiate(daytimePrefab);

                objDay.Init();
                break;
            case GameScene.Night:
                Instantiate(nightPrefab);
                break;
            case GameScene.GameOver:
                Instantiate(gameOverPrefab);
                break;
            default:
                break;
        }
    }


    void OnApplicationQuit()
    {
    }
}
