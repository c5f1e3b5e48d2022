/*
 * Fires the blue tank's shells when keypad 0 is pressed, spawning the shell prefab at this
 * object's position and rotation, and allows only one blue shell in the scene at a time. Readiness
 * is worked out again every frame from whether a blue shell still exists and from both tanks'
 * alive flags.
 */
using UnityEngine;

public class Player2Barrell : MonoBehaviour
{
    public GameObject tankShell;
    /// <summary>
    /// Static, so one value is shared by every Player2Barrell instance.
    /// </summary>
    public static bool b_Ready2 = true;
    public Player1Controller redAliveCheck;
    public Player2Controller blueAliveCheck;
    private MenuController menu;
    private AudioSource p2FireAudio;
    public AudioClip fireSound;

    void Start()
    {
        this.p2FireAudio = GetComponent<AudioSource>();
        this.p2FireAudio.clip = fireSound;
        GameObject redCheck = GameObject.Find("Red Tank");
        this.redAliveCheck = redCheck.GetComponent<Player1Controller>();
        GameObject blueCheck = GameObject.Find("Blue Tank");
        this.blueAliveCheck = blueCheck.GetComponent<Player2Controller>();
        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();
    }

    private void Update()
    {
        var fire2 = Input.GetKeyDown(KeyCode.Keypad0);
        // Unity names spawned copies after the prefab with "(Clone)" appended, so this finds a
        // blue shell only if the prefab is named "Blue Shell".
        var shell2Spawned = GameObject.Find("Blue Shell(Clone)");

        bool redAlive = redAliveCheck.redAlive;
        bool blueAlive = blueAliveCheck.blueAlive;

        // Readiness is checked before it is updated, so a press uses the previous frame's value; a
        // shell spawned now is found on the next frame.
        if (fire2 && b_Ready2 && menu.gameStarted)
        {
            Instantiate(tankShell, transform.position, transform.rotation);
            p2FireAudio.Play();
        }
        
        // Firing is blocked while a blue shell exists or while either tank is in its death spin.
        // Reaching the else branch already means there is no shell and both tanks are alive, so it
        // always sets ready.
        if (shell2Spawned || !redAlive || !blueAlive)
        {
           b_Ready2 = false;
        }
        else if (!shell2Spawned && blueAlive)
        {
            b_Ready2 = true;
        }
    }
}
