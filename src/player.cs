/*
 * Moves the character sideways and runs a loop of rooms, keeping the room count in the static
 * roomNumber. Leaving by the right edge counts as correct only when AVgazou.rmd is 0, meaning no
 * mirrored picture. Walking back to the left edge counts as correct only when rmd is 1 to 9, and
 * any wrong choice sends the count back to 0. FadeScene hides each change behind a black fade,
 * shows the new room's exit and draws a new rmd. Room 9 shows goalExit instead, and touching an
 * "exit" collider runs GoalFade into the goal scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class player : MonoBehaviour
{
    /// <summary>
    /// Added once per frame and not scaled by time, so the speed depends on the frame rate that
    /// Start sets to 60.
    /// </summary>
    public float moveSped;
    /// <summary>
    /// Set once x reaches 10. It keeps the spawn point at x = -5 from firing the backward exit
    /// straight away.
    /// </summary>
    private bool back;
    public GameObject Fade;
    private Image fade;
    private Animator anim;
    private SpriteRenderer sprite;
    /// <summary>
    /// True while a fade coroutine runs, which blocks every exit trigger.
    /// </summary>
    private bool stopFade;
    public static int roomNumber;
    /// <summary>
    /// Indexed by roomNumber 0 to 8; room 9 uses goalExit instead.
    /// </summary>
    public GameObject[] Exit = new GameObject[9];
    public GameObject goalExit;
    public GameObject goalBG;

    void Start()
    {
        Application.targetFrameRate = 60;
        roomNumber = 0;
        ExitSetUp();

        goalBG.SetActive(false);

        Exit[roomNumber].SetActive(true);
        goalExit.SetActive(false);

        fade = Fade.GetComponent<Image>();
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }


    void Update()
    {
        if (Input.GetKey(KeyCode.D))
        {
            anim.SetBool("Move", true);
            sprite.flipX = false;
            transform.position += new Vector3(moveSped, 0);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            anim.SetBool("Move", true);
            sprite.flipX = true;
            transform.position += new Vector3(-moveSped, 0);
        }
        else
        {
            anim.SetBool("Move", false);
        }

        // Example: in room 3 with rmd 0, reaching x = 95 gives room 4; with rmd 5 it gives room 0.
        // In room 9 either edge gives 0.
        if (transform.position.x >= 95 && !stopFade)
        {
            if (AVgazou.rmd < 1 && roomNumber < 9)
            {
                roomNumber++;
            }
            else
            {
                roomNumber = 0;
            }
            // StartCoroutine runs FadeScene up to its first yield at once, so stopFade is already
            // true when the backward check below runs in the same frame.
            StartCoroutine(FadeScene());
        }

        if (back && transform.position.x <= -5f && !stopFade)
        {
            if (AVgazou.rmd > 0 && roomNumber < 9)
            {
                roomNumber++;
            }
            else
            {
                roomNumber = 0;
            }

            StartCoroutine(FadeScene());
        }

        if (transform.position.x >= 10)
        {
            back = true;
        }
    }

    IEnumerator FadeScene()
    {
        // Rooms 0 to 8 fade out and in again; room 9 goes to the goal. Where alpha is set as a byte,
        // i * 2 stops at 254 so that it never wraps past 255.
        if (roomNumber <= 8)
        {
            stopFade = true;
            for (int i = 0; i < 130; i++)
            {
                fade.color += new Color32(0, 0, 0, 2);
                yield return null;
            }

            transform.position = new Vector3(-5, -0.75f);
            ExitSetUp();
            Exit[roomNumber].SetActive(true);
            goalExit.SetActive(false);
            goalBG.SetActive(false);
            sprite.flipX = false;

            // Random.Range(0, 10) returns 0 to 9, so about one room in ten has no mirrored
            // picture. Room 0 always has none, so its correct exit is forward.
            if (roomNumber != 0)
            {
                AVgazou.rmd = Random.Range(0, 10);
            }
            else if (roomNumber == 0)
            {
                AVgazou.rmd = 0;
            }

            yield return new WaitForSeconds(1);

            // back is cleared while stopFade still holds, so the player waiting at x = -5 cannot
            // fire the backward exit when the fade ends.
            back = false;

            for (int i = 127; i > 0; i--)
            {
                fade.color = new Color32(0, 0, 0, (byte)(i * 2));
                yield return null;
            }

            stopFade = false;
        }

        else if (roomNumber == 9)
        {
            stopFade = true;

            for (int i = 0; i < 128; i++)
            {
                fade.color = new Color32(0, 0, 0, (byte)(i * 2));
                yield return null;
            }

            transform.position = new Vector3(-5, -0.75f);
            // Every room exit is hidden here, and AVgazou hides the pictures while roomNumber is
            // 9.
            ExitSetUp();
            goalExit.SetActive(true);
            goalBG.SetActive(true);

            yield return new WaitForSeconds(1);
            back = false;

            for (int i = 127; i > 0; i--)
            {
                fade.color = new Color32(0, 0, 0, (byte)(i * 2));
                yield return null;
            }

            stopFade = false;
        }
    }

    IEnumerator GoalFade()
    {
        stopFade = true;

        for (int i = 0; i < 128; i++)
        {
            // White rather than black, so the goal exit looks different from a room change.
            fade.color = new Color32(255, 255, 255, (byte)(i * 2));
            yield return null;
        }

        SceneManager.LoadScene("GoalScene");

        stopFade = false;
    }

    void ExitSetUp()
    {
        // Hides every exit; callers then enable only the one for the current room.
        for (int i = 0; i < Exit.Length; i++)
        {
            Exit[i].SetActive(false);
        }
    }

    /// <summary>
    /// This runs every frame while touching the exit; stopFade lets GoalFade start only once, as the
    /// room triggers in Update do.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("exit") && !stopFade)
        {
            Debug.Log("t");
            StartCoroutine(GoalFade());
        }
    }
}
