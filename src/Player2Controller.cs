/*
 * Drives the blue tank with the HorizontalArrows and VerticalArrows axes through 2D physics while
 * menu.gameStarted is true, playing drive audio and dirt particles while it moves. A hit by a
 * shell clears blueAlive, stops the body and runs DeathSpin, which credits player 1, spins for 2 s
 * and then waits 1.45 s before setting blueAlive back. Both barrels read blueAlive to block firing
 * during that time. ResetTransform returns the tank to the pose recorded in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player2Controller : MonoBehaviour
{
    private float speed = 22f;
    /// <summary>
    /// Degrees turned per frame at full axis input.
    /// </summary>
    private float rotSpeed = 1.45f;
    private GameController pointCounter;
    private MenuController menu;
    public bool blueAlive = true;

    private Rigidbody2D rb2d;
    private AudioSource p2DriveAudio;
    public AudioClip driveSound;
    public ParticleSystem dirt;

    private Vector3 startPos;
    private Quaternion startRot;

    /// <summary>
    /// Awake runs before any Start, so the pose is recorded before other scripts can move the tank.
    /// </summary>
    private void Awake()
    {
        startPos = transform.position;
        startRot = transform.rotation;
    }

    void Start()
    {
        this.rb2d = GetComponent<Rigidbody2D>();
        this.p2DriveAudio = GetComponent<AudioSource>();
        GameObject pointCount = GameObject.Find("GameController");
        this.pointCounter = pointCount.GetComponent<GameController>();
        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();
    }


    private void Update()
    {
        // The axis is negated so that pressing right turns the tank clockwise: an input of 1 gives
        // Rotate(0, 0, -1.45).
        var moveRight = Input.GetAxis("HorizontalArrows") * -1;
        var moveForward = Input.GetAxis("VerticalArrows");
        
        if (menu.gameStarted)
        {
            // With a relative force, Vector2.right is the tank's local forward, so full forward
            // input pushes with 22 units along its facing.
            rb2d.AddRelativeForce(Vector2.right * speed * moveForward);
            transform.Rotate(0, 0, rotSpeed * moveRight);
        }
        
        if ((moveRight != 0 || moveForward != 0) && menu.gameStarted)
        {
            if (!p2DriveAudio.isPlaying)
            {
                p2DriveAudio.clip = driveSound;
                p2DriveAudio.Play();
            }

            if (!dirt.isPlaying)
            {
                dirt.Play();
            }
        } 
        else
        {
            // When idle or when the game is not running, sound and dust are stopped every frame.
            p2DriveAudio.Stop();
            dirt.Stop();
        }
    }
    
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag.Equals("Shell"))
        {
            blueAlive = false;
            // Only the linear velocity is cleared; the spin that follows is applied by rotating
            // the transform.
            rb2d.velocity = Vector2.zero;
            StartCoroutine(DeathSpin());           
        }
    }


    private IEnumerator DeathSpin()
    {
        // The point goes to player 1 when the spin begins, before the tank comes back to life.
        StartCoroutine(pointCounter.Player1Score());
        float maxSpinTime = 2f;
        float deathSpeed = 2f;
        float timer = 0f;
        // At deathSpeed 2 the tank turns 720 degrees a second, so the 2 s loop gives about four
        // full turns.
        while (timer < maxSpinTime)
        {
            transform.Rotate(0, 0, (360 * Time.deltaTime) * deathSpeed);
            timer += Time.deltaTime;
            yield return null;
        }
        // Added to the spin, the tank stays dead for about 3.45 s, during which neither barrel can
        // fire.
        yield return new WaitForSeconds(1.45f);
        blueAlive = true;
    }

    public IEnumerator ResetTransform()
    {
        Debug.Log("Blue Tank Position Reset");
        transform.position = startPos;
        transform.rotation = startRot;
        yield return null;
    }

}
