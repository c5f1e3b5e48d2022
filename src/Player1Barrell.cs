/*
 * Fires the red tank's shells when Space is pressed, spawning the shell prefab at this object's
 * position and rotation, and allows only one red shell in the scene at a time. Readiness is worked
 * out again every frame from whether a red shell still exists and from both tanks' alive flags.
 */
using UnityEngine;

public class Player1Barrell : MonoBehaviour
{
    public GameObject tankShell;
    public bool b_Ready1 = true;
    public Player1Controller redAliveCheck;
    public Player2Controller blueAliveCheck;
    private MenuController menu;
    private AudioSource p1FireAudio;
    public AudioClip fireSound;

    void Start()
    {
        this.p1FireAudio = GetComponent<AudioSource>();
        this.p1FireAudio.clip = fireSound;
        GameObject redCheck = GameObject.Find("Red Tank");
        this.redAliveCheck = redCheck.GetComponent<Player1Controller>();
        GameObject blueCheck = GameObject.Find("Blue Tank");
        this.blueAliveCheck = blueCheck.GetComponent<Player2Controller>();
        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();
    }


    private void Update()
    {
        var fire1 = Input.GetKeyDown(KeyCode.Space);
        // Unity names spawned copies after the prefab with "(Clone)" appended, so this finds a red
        // shell only if the prefab is named "Red Shell".
        var shell1Spawned = GameObject.Find("Red Shell(Clone)");

        bool redAlive = redAliveCheck.redAlive;
        bool blueAlive = blueAliveCheck.blueAlive;

        // The fire check runs before readiness is updated, so it uses the previous frame's value;
        // a shell spawned now is found on the next frame.
        if (fire1 && b_Ready1 && menu.gameStarted)
        {
            Instantiate(tankShell, transform.position, transform.rotation);
            p1FireAudio.Play();
        }

        // Firing is blocked while a red shell exists or while either tank is in its death spin.
        // Reaching the else branch already means there is no shell and both tanks are alive, so it
        // always sets ready.
        if (shell1Spawned || !redAlive || !blueAlive)
        {
            b_Ready1 = false;
        }
        else if (!shell1Spawned && redAlive)
        {
            b_Ready1 = true;
        }
    }

}
