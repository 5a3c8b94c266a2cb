/*
 * Holds the run's money, shared scene references and the level progress stored in PlayerPrefs
 * under "level". Awake registers the static instance and runs Load, which picks a level name and
 * state from the stored number, initialises LevelManager with them, then has StartGame hook the
 * money label to the money-change callback. Money changes go through GetMoney or
 * GetMoneyFromFinalProductCounter, both of which fire that callback. Advancing runs OnGameOver,
 * then OnNextButton, then LoadLevelCallback, which increments the stored level and reloads the
 * scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static GameManager Instance;
    public delegate void OnGetMoney();

    [SerializeField] private TextMeshProUGUI moneyCountText;
    [SerializeField] private CabinObjects cabinObjects;
    [SerializeField] private JunkManager junkManager;
    [SerializeField] private MovementManager movementManager = new MovementManager();

    private int money=0;
    private OnGetMoney onGetMoney;

    public int Money => money;
    public CabinObjects CabinObjects => cabinObjects;
    public JunkManager JunkManager => junkManager;
    public MovementManager MovementManager => movementManager;
    public LevelManager levelManager => LevelManager.Instance;
    public Camera Camera => GameCamera.Instance.GetComponent<Camera>();
    public bool IsGameOver { get; set; }

    public int MagnetUpgrade
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been written.
        get => PlayerPrefs.GetInt(nameof(MagnetUpgrade));
        set => PlayerPrefs.SetInt(nameof(MagnetUpgrade), value);
    }

    public LevelData GetLevelData()
    {
        // The stored level is zero-based, so a stored 0 yields levelNumber 1.
        return new LevelData { levelNumber = PlayerPrefs.GetInt("level") + 1 };
    }


    private void Awake()
    {
        if (Instance == null) Instance = this;

        Subscriptions();
        Load();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void Load()
    {
        int level = 0;

        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level");
        }
        else
        {
            PlayerPrefs.SetInt("level", 0);
        }

        LevelName levelName;
        LevelState levelState;

        // Past level 50 the choice is random: integer Random.Range excludes its upper bound, so
        // the name is 51, 52 or 53 and the state 0 or 1.
        if (level >= 51)
        {
            levelName = (LevelName)UnityEngine.Random.Range( 51,54 );
            levelState = (LevelState)UnityEngine.Random.Range(0, 2);
        }
        else
        {
            if( level >= 50)
            {
                // Only level 50 reaches here, giving 54 + 0 % 15 = 54.
                levelName = (LevelName)(54 + (level - 50) % 15);
            }
            else
            {
                levelName = (LevelName)level;
            }
            // States alternate by parity, e.g. level 7 gives name 7 and state 1.
            levelState = (LevelState)(level%2);
        }

        LevelManager.Instance.Init(levelName, levelState);

        StartGame();
    }

    public void GetMoney(int newMoney)
    {
		// Earnings are ignored while the current button is of the bulge type.
		if (ButtonController.Instance.currentButton != null && ButtonController.Instance.currentButton.buttonType.Equals(ButtonType.bulge)) return;
		money += newMoney;
		onGetMoney();
	}

	public void GetMoneyFromFinalProductCounter()
	{
		money += 30;
		onGetMoney();
	}

	public bool CheckPrice(int price)
	{
		return price<=money;
	}

	public void SubscribeToMoneyChange(OnGetMoney callback)
    {
        onGetMoney += callback;
    }
    public void UnsubscribeToMoneyChange(OnGetMoney callback)
    {
        onGetMoney -= callback;
    }

    private void Subscriptions()
    {
    }

    private void StartGame()
    {
        

        // From here on every money change rewrites the label with the new total.
        onGetMoney += () =>
        {
            moneyCountText.text = money.ToString();
        };
    }

    public void OnNextButton()
    {
        TransitionManager.Instance.ActivateTransitionPanel(LoadLevelCallback);
    }

    public void LoadLevelCallback()
    {
        int level = 0;

        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level");
        }
        else
        {
            PlayerPrefs.SetInt("level", 0);
        }

        // The incremented level is saved before the scene reload so the next Load reads it.
        level++;

        PlayerPrefs.SetInt("level", level);

        SceneManager.LoadScene("SampleScene");
    }

    public void OnGameOver()
    {
            ObjectPool.Instance.DestroyAllPools();
            TransitionManager.Instance.InstantiateEndLevelMainMenu();
            TransitionManager.Instance.ActivateNextLevelTransitionPanel(null);
            var button = TransitionManager.Instance.GetNextLevelButton();
            // Clearing first leaves OnNextButton as the button's only listener, so one click
            // starts one transition.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => GameManager.Instance.OnNextButton());
    }
}
