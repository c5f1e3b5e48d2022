/*
 * Keeps both players' scores, shows them and the current shell mode on screen, handles the Escape
 * pause toggle, and ends a match when either score reaches 5. Start finds the two tanks, the menu
 * and the music objects by their scene names and then runs GameReset, so those objects must exist
 * under exactly those names. Other scripts drive it through its coroutines: each tank's death spin
 * credits the opposing player, the menu calls GameReset and PlayerReset, and the intro calls
 * ShowScore. The win branch runs its effects once per match, guarded by winAudioPlayed, which the
 * menu countdown clears again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public int p1ScoreCount;
    public int p2ScoreCount;
    /// <summary>
    /// Value both scores are set back to by GameReset.
    /// </summary>
    public int scoreReset;
    /// <summary>
    /// Set in the win branch so the win effects fire only once, even though the score stays at 5 on
    /// later frames; MenuController clears it at the end of the next countdown.
    /// </summary>
    public bool winAudioPlayed;
    /// <summary>
    /// True while the pause screen opened with Escape is up; the win branch and
    /// MenuController.BackToStart clear it.
    /// </summary>
    public bool escapeMenu;
    /// <summary>
    /// Awake stores this component here when it is empty; if it already holds a different
    /// controller, this object is destroyed.
    /// </summary>
    public GameController instance;
    private MenuController menu;
    private MusicScript music;
    private Player1Controller redTank;
    private Player2Controller blueTank;


    public GameObject p1ScoreObject;
    public GameObject p2ScoreObject;
    public Text p1Score;
    public Text p2Score;
    public Text screenText;
    public GameObject redWin;
    public GameObject blueWin;
    private AudioSource winAudio;
    public AudioClip winSound;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }      
    }


    private void Start()
    {
        p1ScoreObject.SetActive(false);
        p2ScoreObject.SetActive(false);
        // Needs an AudioSource on the same object; the win clip is loaded once here and only
        // played later.
        winAudio = GetComponent<AudioSource>();
        winAudio.clip = winSound;

        GameObject redTank = GameObject.Find("Red Tank");
        this.redTank = redTank.GetComponent<Player1Controller>();
        GameObject blueTank = GameObject.Find("Blue Tank");
        this.blueTank = blueTank.GetComponent<Player2Controller>();

        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();

        GameObject music = GameObject.Find("MusicController");
        this.music = music.GetComponent<MusicScript>();
        StartCoroutine(GameReset());
    }


    private void Update()
    {
        // 0 means no mode has been picked yet (BackToStart sets it), and 1 to 3 are set by the
        // menu's mode methods; any other value leaves the last text on screen.
        var tankGameMode = menu.tankGameMode;
        p1Score.text = p1ScoreCount.ToString();
        p2Score.text = p2ScoreCount.ToString();

        if (tankGameMode == 0)
        {
            screenText.text = "";
        }
        else if (tankGameMode == 1)
        {
            screenText.text = "Normal Shells";
        }
        else if (tankGameMode == 2)
        {
            screenText.text = "Guided Shells";
        }
        else if (tankGameMode == 3)
        {
            screenText.text = "Bouncy Shells";
        }


        // A press opens the pause screen only while menu.allowPausing is true, which holds from
        // the end of the countdown until a win or BackToStart; the else branch lets a second press
        // resume even after pausing has been turned off.
        if (Input.GetKeyDown(KeyCode.Escape) && !escapeMenu && menu.allowPausing)
        {
            menu.CancelGame();
            escapeMenu = true;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && escapeMenu)
        {
            menu.ResumeGame();
            escapeMenu = false;
        }


        // The score must equal 5 exactly, and red is checked first, so if both reached 5 red would
        // be announced. The log line repeats every frame while the score stays at 5; the inner
        // block runs once.
        if (p1ScoreCount == 5)
        {
            Debug.Log("Red Wins!");
            if (!winAudio.isPlaying && !winAudioPlayed)
            {
                // The music pauses now and PlayerWinFinished resumes it after 4.5 s, leaving room
                // for the win clip.
                StartCoroutine(music.PlayerHasWon());
                winAudio.Play();
                StartCoroutine(music.PlayerWinFinished());
                winAudioPlayed = true;
                redWin.SetActive(true);
                // Clearing gameStarted stops both tanks and barrels, since they check it every
                // frame; the pause overlay is hidden and the back-to-start button shown instead.
                menu.gameStarted = false;
                menu.isPaused.SetActive(false);
                menu.goToStartMenu.SetActive(true);
                menu.allowPausing = false;
                escapeMenu = false;
            }
        }
        else if (p2ScoreCount == 5)
        {
            Debug.Log("Blue Wins!");
            if (!winAudio.isPlaying && !winAudioPlayed)
            {
                StartCoroutine(music.PlayerHasWon());
                winAudio.Play();
                winAudioPlayed = true;
                blueWin.SetActive(true);
                menu.gameStarted = false;
                StartCoroutine(music.PlayerWinFinished());
                menu.isPaused.SetActive(false);
                menu.goToStartMenu.SetActive(true);
                menu.allowPausing = false;
                escapeMenu = false;
            } 
        }
    }


    /// <summary>
    /// Each coroutine in this class does all its work before its first yield, so the change is in
    /// place as soon as StartCoroutine returns.
    /// </summary>
    public IEnumerator ShowScore()
    {
        p1ScoreObject.SetActive(true);
        p2ScoreObject.SetActive(true);
        yield return null;
    }


    /// <summary>
    /// Called from the blue tank's death spin, so player 1 scores when blue is hit.
    /// </summary>
    public IEnumerator Player1Score()
    {
        p1ScoreCount ++;
        Debug.Log("Player 1's score is: " + p1ScoreCount);
        yield return null;
    }


    /// <summary>
    /// Called from the red tank's death spin, so player 2 scores when red is hit.
    /// </summary>
    public IEnumerator Player2Score()
    {
        p2ScoreCount ++;
        Debug.Log("Player 2's score is: " + p2ScoreCount);
        yield return null;
    }


    public IEnumerator GameReset()
    {
        redWin.SetActive(false);
        blueWin.SetActive(false);
        p1ScoreCount = scoreReset;
        p2ScoreCount = scoreReset;
        yield return null;
    }


    /// <summary>
    /// Both tank coroutines run on this component and return each tank to the pose it had in its
    /// Awake.
    /// </summary>
    public IEnumerator PlayerReset() 
    {
        StartCoroutine(redTank.ResetTransform());
        StartCoroutine(blueTank.ResetTransform());
        yield return null;
    }

}
