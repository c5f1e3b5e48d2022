/*
 * Owns the menu panels and the match flags the other scripts read: tankGameMode (0 none, 1 normal,
 * 2 guided, 3 bouncy shells), gameStarted (tanks move and fire only while true) and allowPausing.
 * The usual flow is PickLevel, then a LevelSetup pick that calls PickGameMode, then one of the
 * mode methods, which starts GameCountdown. The countdown resets the tanks, shows 3-2-1-GO and
 * then sets gameStarted and allowPausing. CancelGame and ResumeGame pause and resume through
 * gameStarted, and BackToStart hides every panel, shows the start menu and resets the scores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public int tankGameMode;
    public bool gameStarted;
    public bool allowPausing;
    private GameController gameControl;
    private MusicScript music;

    public GameObject isPaused;
    public GameObject levels;
    public GameObject credits;
    public GameObject volumeSlider;
    public GameObject settings;
    public GameObject howToPlayText;
    public GameObject gameTitle;
    public GameObject startupBackground;
    public GameObject startupSlider;
    public GameObject startMenu;
    public GameObject gameModeMenu;
    public GameObject goToStartMenu;
    public GameObject countdownActive;
    public Text countdown;



    public void Start()
    {
        // The default for an int is 0, the no-mode value, so the on-screen mode text stays blank.
        tankGameMode = default;
        // The start menu is left hidden here; the intro calls BackToStart when it finishes to show
        // it.
        gameTitle.SetActive(true);
        startupBackground.SetActive(true);
        levels.SetActive(false);
        credits.SetActive(false);
        isPaused.SetActive(false);
        settings.SetActive(false);
        volumeSlider.SetActive(false);
        howToPlayText.SetActive(false);
        startMenu.SetActive(false);
        gameModeMenu.SetActive(false);
        goToStartMenu.SetActive(false);

        GameObject gameControl = GameObject.Find("GameController");
        this.gameControl = gameControl.GetComponent<GameController>();
        GameObject musicControl = GameObject.Find("MusicController");
        this.music = musicControl.GetComponent<MusicScript>();
    }


    /// <summary>
    /// Called by GameController on Escape; clearing gameStarted freezes both tanks and barrels, and
    /// allowPausing is left as it is.
    /// </summary>
    public void CancelGame()
    {
        goToStartMenu.SetActive(true);
        isPaused.SetActive(true);
        gameStarted = false;
    }


    public void ResumeGame()
    {
        goToStartMenu.SetActive(false);
        isPaused.SetActive(false);
        gameStarted = true;
    }


    public void QuitApplication()
    {
        Application.Quit();
    }


    /// <summary>
    /// Every panel is hidden first, so this works from any screen, including pause and the win
    /// screen.
    /// </summary>
    public void BackToStart()
    {
        goToStartMenu.SetActive(false);
        isPaused.SetActive(false);
        gameModeMenu.SetActive(false);

        howToPlayText.SetActive(false);
        volumeSlider.SetActive(false);
        credits.SetActive(false);
        levels.SetActive(false);
        settings.SetActive(false);

        startMenu.SetActive(true);
        gameTitle.SetActive(true);
        allowPausing = false;

        gameControl.escapeMenu = false;
        // Mode 0 blanks the mode text, and GameReset zeroes both scores and hides the win banners.
        tankGameMode = 0;

        StartCoroutine(gameControl.GameReset());
    }


    public void HowToPlay()
    {
        startMenu.SetActive(false);
        gameTitle.SetActive(false);
        howToPlayText.SetActive(true);
        goToStartMenu.SetActive(true);
    }


    public void OpenSettings()
    {
        startMenu.SetActive(false);
        gameTitle.SetActive(false);
        isPaused.SetActive(false);
        settings.SetActive(true);
        volumeSlider.SetActive(true);
        goToStartMenu.SetActive(true);
    }


    public void OpenCredits()
    {
        startMenu.SetActive(false);
        gameTitle.SetActive(false);
        credits.SetActive(true);
        goToStartMenu.SetActive(true);
    }


    public void PickLevel()
    {
        gameTitle.SetActive(false);
        startMenu.SetActive(false);
        levels.SetActive(true);
    }


    public void PickGameMode()
    {
        levels.SetActive(false);
        gameModeMenu.SetActive(true);
    }


    public void TankGameModeNormal()
    {
        tankGameMode = 1;
        gameModeMenu.SetActive(false);
        Debug.Log("GameMode: " + tankGameMode);
        StartCoroutine(GameCountdown());
    }


    public void TankGameModeGuided()
    {
        tankGameMode = 2;
        gameModeMenu.SetActive(false);
        Debug.Log("GameMode: " + tankGameMode);
        StartCoroutine(GameCountdown());
    }


    public void TankGameModeBouncy()
    {
        tankGameMode = 3;
        gameModeMenu.SetActive(false);
        Debug.Log("GameMode: " + tankGameMode);
        StartCoroutine(GameCountdown());
    }


    /// <summary>
    /// Tanks are moved back to their spawn poses before the numbers appear. Trace: the timer starts
    /// at 3 and the loop shows 3, 2 and 1 for one second each; after the third pass the timer is 0
    /// and the loop ends.
    /// </summary>
    private IEnumerator GameCountdown()
    {
        StartCoroutine(gameControl.PlayerReset());
        countdownActive.SetActive(true);
        int countdownTimer = 3;
        int minCountdown = 0;

        while (countdownTimer > minCountdown)
        {
            countdown.text = countdownTimer.ToString();
            Debug.Log(countdownTimer);
            countdownTimer--;
            yield return new WaitForSeconds(1f);
        }

        countdown.text = "GO!";
        Debug.Log("Finished");
        // Play starts as GO appears, one second before the banner is hidden; pausing is allowed
        // only after that.
        gameStarted = true;
        yield return new WaitForSeconds(1f);
        countdownActive.SetActive(false);
        // Clearing this lets the next score of 5 run the win effects again; scores themselves are
        // reset only by BackToStart.
        gameControl.winAudioPlayed = false;
        allowPausing = true;
        yield return null;
    }

}
