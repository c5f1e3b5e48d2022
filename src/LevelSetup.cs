/*
 * Shows one of three levels by moving its object to the world origin and the other two back to
 * their recorded positions, then sends the menu on to mode selection. Start records each level's
 * scene position before moving level 1 to the centre, so level 1 is what appears first. The menu
 * field is overwritten in Start by a lookup of the object named "MenuController".
 */
using UnityEngine;

public class LevelSetup : MonoBehaviour
{
    public MenuController menu;
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;

    public Vector3 l1StartPos;
    public Vector3 l2StartPos;
    public Vector3 l3StartPos;
    public Vector3 centre = new Vector3(0, 0, 0);



    void Start()
    {
        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();
        // Positions must be recorded before level 1 is moved, otherwise l1StartPos would be the
        // centre and level 1 could never be moved away.
        l1StartPos = level1.transform.position;
        l2StartPos = level2.transform.position;
        l3StartPos = level3.transform.position;

        level1.transform.position = centre;
    }

    public void Level1Picked()
    {
        level2.transform.position = l2StartPos;
        level3.transform.position = l3StartPos;
        level1.transform.position = centre;
        // Hides the level list and opens the game mode menu.
        menu.PickGameMode();
    }

    public void Level2Picked()
    {
        level1.transform.position = l1StartPos;
        level3.transform.position = l3StartPos;
        level2.transform.position = centre;
        menu.PickGameMode();      
    }

    public void Level3Picked()
    {
        level1.transform.position = l1StartPos;
        level2.transform.position = l2StartPos;
        level3.transform.position = centre;
        menu.PickGameMode();
    }
}
