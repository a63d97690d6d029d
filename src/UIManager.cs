/*
 * Drives the game's menus and HUD: gender choice, name and character choice, the tap-to-race
 * countdown, the heart counter, and the win and game-over screens, with panels shown and hidden
 * through 0.45-second DOTween fades. Choosing a gender leads to the character chooser, Select
 * leads to the tap-to-race button, and TapToRace starts a countdown. Update runs that countdown
 * down until it switches the game mode to IsGameMode and posts GameStart. GameWin and GameOver
 * notifications, subscribed in Start, bring up their panels, and Continue or Restart lead back to
 * tap-to-race on a fresh level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than at load, so other scripts that read it before this Start has
    /// run see null.
    /// </summary>
    public static UIManager Instance;
    public CanvasGroup SelectGenderPanel;
    public CanvasGroup GameWinPanel;
    public CanvasGroup MainMenuPanel;
    public CanvasGroup GameEndPanel;
    
    public InputField InputName;
    public GameObject TapToRaceButton;
    public GameObject ChangeNameAndCharacter;
    public CanvasGroup RacePanel;
    public GameObject LogoGame;

    public CanvasGroup GameOverPanel;

    public Text StageLabel;
    public Camera Camera;
    /// <summary>
    /// Seconds left in the pre-race countdown; it is reset to DefaultTimer when the race starts or
    /// when TapToRace is called.
    /// </summary>
    public float Timer;
    public float DefaultTimer = 3;
    public Text TimerGameStart;
    public bool GameOver;
    public Text LevelGameEnd;
    public Text LevelGameOver;

    public Text CounterHearth;
    public Image BarHearthWays;

    public string DefaultNameMale = "ADAM";
    public string DefaultNameFemale = "EMILI";

    public CompleteCameraController CompleteCameraController;
    public ProgressLevelController ProgressLevelController;

    public void OnClickMale()
    {
        GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.SetMale);
        Core.Instance.CurGender = Core.Gender.Male;
        Core.Instance.SetMale();
        // CLoseGenderSelect reads CurGender to pick the default name, so the gender must be stored
        // before this call.
        CLoseGenderSelect();
    }

    public void GameEnd()
    {
        GameEndPanel.gameObject.SetActive(true);
        GameEndPanel.DOFade(1,0.45f).OnComplete(() =>
        {
        });
    }

    public void OnClickSelect()
    {
        // Ends character choosing: the chooser and arrows are hidden, the tap-to-race button is
        // shown, and the chosen player is put into the level.
        ChangeNameAndCharacter.gameObject.SetActive(false);
        TapToRaceButton.gameObject.SetActive(true);
        LevelManager.Instance.CurLevel.ArrowsChangePlayer.gameObject.SetActive(false);
        Core.Instance.PartPlayerInGame.gameObject.SetActive(true);
        Core.Instance.SetPlayer();
        Core.Instance.SetPlayerNewLevel();
    }

    public void UpdateGameplayMenu()
    {
        CounterHearth.text = Core.Instance.PlayerData.Heart.ToString();
        // The float cast avoids integer division: 3 hearts out of 12 fill the bar to 0.25.
        BarHearthWays.fillAmount = (float)Core.Instance.PlayerData.Heart / LevelManager.Instance.CurLevel.HeartController.ListHearth.Count;
    }

    public void OnClickFemale()
    {
        GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.SetFemale);
        Core.Instance.CurGender = Core.Gender.Female;
        Core.Instance.SetFemale();
        CLoseGenderSelect();
    }

    public void CLoseGenderSelect()
    {
        switch (Core.Instance.CurGender)
        {
            case Core.Gender.Male:
                InputName.text = DefaultNameMale;
                break;
            case Core.Gender.Female:
                InputName.text = DefaultNameFemale;
                break;
            default:
                break;
        }
        // The gender panel is deactivated only after its fade ends, while the menu widgets below
        // appear at once.
        SelectGenderPanel.DOFade(0, 0.45f).OnComplete(() =>
        {
            SelectGenderPanel.gameObject.SetActive(false);
        });
        ChangeNameAndCharacter.gameObject.SetActive(true);
        TapToRaceButton.gameObject.SetActive(false);
        MainMenuPanel.gameObject.SetActive(true);
        MainMenuPanel.DOFade(1, 0.45f);
        LevelManager.Instance.CurLevel.ArrowsChangePlayer.gameObject.SetActive(true);
        Core.Instance.GetPlayerForSelecting(0, Core.Instance.CurGender);
    }

    /// <summary>
    /// Update counts down only while RacePanel is active and the mode is none of IsGameMode, Kiss or
    /// StartLevel. This method sets up both conditions.
    /// </summary>
    public void TapToRace()
    {
        Core.Instance.IsGameMode = Core.StateModeGame.Menu;
        TimerGameStart.gameObject.SetActive(true);
        TapToRaceButton.gameObject.SetActive(false);
        Timer = DefaultTimer;
        Core.Instance.PlayerData.Heart = 0;
        // Re-enables camera follow; the roller triggers in this program switch this controller off
        // and on during a ride.
        Camera.GetComponent<CompleteCameraController>().enabled = true;
        MainMenuPanel.DOFade(0, 0.45f);
        LevelManager.Instance.CurLevel.ArrowsChangePlayer.gameObject.SetActive(false);
        RacePanel.gameObject.SetActive(true);
        RacePanel.DOFade(1, 0.45f);
        LevelManager.Instance.CurLevel.Logo.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    public void Start()
    {
        Instance = this;
        // Both listeners are removed in OnDestroy using the same method groups.
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnGameOver, NotificationType.GameOver);
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnGameWin, NotificationType.GameWin);
        BarHearthWays.fillAmount = 0;
    }

    private void OnGameWin(Notification note)
    {
        RacePanel.DOFade(0, 0.45f).OnComplete(() =>
        {
        });
        GameWinPanel.gameObject.SetActive(true);
        GameWinPanel.DOFade(1,0.45f);
        LevelManager.Instance.CurLevel.Logo.gameObject.SetActive(true);
        // The stage is raised before the label is written, so a win on stage 4 shows Level 5.
        Core.Instance.IncreaseStagePlayer();
        LevelGameEnd.text = "Level " + Core.Instance.PlayerData.Stage.ToString();
    }


    private void OnGameOver(Notification note)
    {
        RacePanel.DOFade(0, 0.45f).OnComplete(() =>
        {
            // Once the race panel has faded, the gender panel is hidden as well.
            SelectGenderPanel.gameObject.SetActive(false);
        });
        GameOverPanel.gameObject.SetActive(true);
        LevelManager.Instance.CurLevel.Logo.gameObject.SetActive(true);
        GameOverPanel.DOFade(1, 0.45f);
    }

    public void OnDestroy()
    {
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnGameOver, NotificationType.GameOver);
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnGameWin, NotificationType.GameWin);
    }

    // Update is called once per frame
    public void Update()
    {
        if (Instance.RacePanel.gameObject.activeSelf)
        {
            // IsGameMode, Kiss and StartLevel all hold the countdown still.
            if (Core.Instance.IsGameMode != Core.StateModeGame.IsGameMode && Core.Instance.IsGameMode != Core.StateModeGame.Kiss &&
                Core.Instance.IsGameMode != Core.StateModeGame.StartLevel)
            {

                Timer -= Time.deltaTime;

                // On reaching zero the label is hidden and the timer is reset for the next race.
                // Switching the mode to IsGameMode then stops any further countdown.
                if (Timer <= 0)
                {
                    TimerGameStart.gameObject.SetActive(false);
                    Timer = DefaultTimer;
                    Core.Instance.IsGameMode = Core.StateModeGame.IsGameMode;
                    GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.GameStart);
                }

                // The cast truncates, so with DefaultTimer 3 the label reads 2 for the first
                // second, then 1, then 0 until the race starts.
                TimerGameStart.text = ((int)Timer).ToString();
            }
        }
    }

    /// <summary>
    /// The stage is not raised on a game over, so this brings back tap-to-race on the same stage.
    /// </summary>
    public void Restart()
    {
        BackToTapToRace(GameOverPanel);
    }

    public void ResetLevelData()
    {
        // Zeroes the heart count and empties the bar, since 0 divided by any non-zero heart count
        // gives 0.
        CounterHearth.text = "0";
        Core.Instance.PlayerData.Heart = 0;
        BarHearthWays.fillAmount = (float)Core.Instance.PlayerData.Heart / LevelManager.Instance.CurLevel.HeartController.ListHearth.Count;
    }

    public void OnClickContinue()
    {
        BackToTapToRace(GameWinPanel);
    }

    private void BackToTapToRace(CanvasGroup panel)
    {
        // The menu widgets return only after the panel has faded. The level reset and advance
        // below run immediately.
        panel.DOFade(0, 0.45f).OnComplete(() =>
        {
            panel.gameObject.SetActive(false);
            ChangeNameAndCharacter.gameObject.SetActive(false);
            TapToRaceButton.gameObject.SetActive(true);
            MainMenuPanel.gameObject.SetActive(true);
            MainMenuPanel.DOFade(1, 0.45f);
        });
        Core.Instance.ResetPlayerPos();
        // The game-over panel is hidden at once on both paths, not only after a fade.
        Instance.GameOverPanel.gameObject.SetActive(false);
        Core.Instance.ResetLevel();
        // The level is advanced here on both paths; the stage number itself is raised only in
        // OnGameWin.
        LevelManager.Instance.NextLevel();
        Core.Instance.SetPlayerNewLevel();
        Core.Instance.PlayerGame.SwipeMove.enabled = true;
        CompleteCameraController.ResetCameraOnStartLeve();
        // StartLevel holds the countdown until TapToRace sets the mode back to Menu.
        Core.Instance.IsGameMode = Core.StateModeGame.StartLevel;
    }
}
