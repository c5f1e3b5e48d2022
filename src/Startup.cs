/*
 * Runs the intro: it turns the background and slider sprites black, moves the slider right in
 * steps, fades both sprites to white, then hides the intro and hands control to the menu.
 * StartupRoutine sets the timing: the slider starts at once, the fade begins after 7.5 s, and 0.63
 * s later the slider loop flag is cleared, the slider is destroyed, the background is hidden, the
 * scores are shown and MenuController.BackToStart opens the start menu. The fade needs about 20
 * steps of 0.025 s plus frame time, roughly half a second, so it normally ends inside that window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Startup : MonoBehaviour
{
    private bool startupRunning = true;
    public bool isDone;
    private Color color;
    private float startupTime = 8f;
    private GameController gameControl;
    private MenuController menu;

    public SpriteRenderer startupBackgroundRend;
    public SpriteRenderer startupSliderRend;
    public GameObject startupBackground;
    public GameObject startupSlider;

    [Range(0f, 1f)]
    private float fadeToWhiteAmount = 1f;
    private float fadeStepDelay = 0.025f;


    private void Start()
    {
        GameObject gameControl = GameObject.Find("GameController");
        this.gameControl = gameControl.GetComponent<GameController>();
        GameObject menu = GameObject.Find("MenuController");
        this.menu = menu.GetComponent<MenuController>();

        // The second read replaces the first, and red, green and blue are then zeroed, so only the
        // slider material's alpha survives; both sprites start black with that alpha.
        color = startupBackgroundRend.material.color;
        color = startupSliderRend.material.color;
        color.g = 0f;
        color.b = 0f;
        color.r = 0f;
        startupBackgroundRend.material.color = color;
        startupSliderRend.material.color = color;

        StartCoroutine(StartupRoutine());
    }


    IEnumerator StartupRoutine()
    {
        StartCoroutine(StartupSlider());
        // 8 s minus 0.5 s, so the fade begins half a second before the nominal intro length.
        yield return new WaitForSeconds(startupTime - 0.5f);
        StartCoroutine(FadeToWhite());
        yield return new WaitForSeconds(0.63f);
        startupRunning = false;
        // Destroying the slider also ends StartupSlider, which stops once startupRunning is false.
        Destroy(startupSlider);
        startupBackground.SetActive(false);
        StartCoroutine(gameControl.ShowScore());
        menu.BackToStart();
        yield return null;
    }


    IEnumerator StartupSlider()
    {
        Vector3 currentPos = startupSlider.transform.position;
        // After a 2 s pause the slider moves 0.5 units every 0.286 s; it stops about 8.1 s in,
        // after roughly 21 steps.
        yield return new WaitForSeconds(2);
        while (startupRunning)
        {
            currentPos.x = currentPos.x + 0.5f;
            startupSlider.transform.position = currentPos;
            yield return new WaitForSeconds(0.286f);
        }
    }


    public IEnumerator FadeToWhite()
    {
        // Red, green and blue rise together from 0 in steps of 0.05 up to fadeToWhiteAmount, with
        // the alpha left unchanged.
        for (float i = 0f; i <= fadeToWhiteAmount; i += 0.05f)
        {
            color.g = i;
            color.b = i;
            color.r = i;
            startupBackgroundRend.material.color = color;
            startupSliderRend.material.color = color;
            yield return new WaitForSeconds(fadeStepDelay);
        }
        // Set only once the last fade step has been applied.
        isDone = true;
        yield return null;
    }
}
