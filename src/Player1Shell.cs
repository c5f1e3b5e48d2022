/*
 * Propels a red shell by adding an impulse along its local x axis every frame and applies the
 * shell mode chosen in the menu. In mode 2 the shell's rotation is copied from the red tank each
 * frame, so turning the tank steers the shell; in mode 3 drag is removed and the per-frame impulse
 * drops to 0.15. The shell is destroyed when it hits something tagged "Tank", and on any other
 * contact unless it is in mode 3 with bounces left.
 */
using UnityEngine;

public class Player1Shell : MonoBehaviour
{
    private float speed = 0.25f;
    private int bounces = default;
    private Vector3 currentEulerAngles;
    private Quaternion currentRotation;
    private Rigidbody2D rb2d;
    private GameObject player1;
    private MenuController gameMode;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        GameObject gameMode = GameObject.Find("MenuController");
        this.gameMode = gameMode.GetComponent<MenuController>();
    }


    private void Update()
    {
        // The impulse is added every frame, so the shell keeps gaining speed. The speed used here
        // is the one set on the previous frame, so even in mode 3 the first frame pushes with
        // 0.25.
        rb2d.AddRelativeForce(new Vector2(speed, 0), ForceMode2D.Impulse);
        player1 = GameObject.Find("Red Tank");
                
        if (gameMode.tankGameMode == 2)
        {
            transform.rotation = player1.transform.rotation;
        }

        if (gameMode.tankGameMode == 3)
        {
            rb2d.drag = 0f;
            rb2d.angularDrag = 0f;
            speed = 0.15f;
        }
        else
        {
            speed = 0.25f;
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag.Equals("Tank"))
        {
            Debug.Log("Tank Hit");
            Destroy(gameObject);
        }
        else if (gameMode.tankGameMode == 3 && bounces < 3)
        {
            bounces++;
        }
        else
        {
            Destroy(gameObject);
        }
    }

}
