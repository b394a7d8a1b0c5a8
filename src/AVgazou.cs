/*
 * Mirrors at most one of nine pictures, picked by the shared static rmd, and shows or hides the
 * whole set depending on the player's room. The player script writes rmd each time a room fades
 * in. Values 1 to 9 pick pos1 to pos9, and 0 or any other value leaves every picture unflipped.
 * Each frame all nine are reset before the chosen one is flipped, so a new rmd never leaves an
 * older picture mirrored.
 */
using UnityEngine;

public class AVgazou : MonoBehaviour
{
    public static int rmd;  // 反転させる画像を決めるランダム番号

    /// <summary>
    /// Each of pos1 to pos9 needs a SpriteRenderer, because Update and posSetUp fetch it every
    /// frame.
    /// </summary>
    public GameObject pos1;
    public GameObject pos2;
    public GameObject pos3;
    public GameObject pos4;
    public GameObject pos5;
    public GameObject pos6;
    public GameObject pos7;
    public GameObject pos8;
    public GameObject pos9;

    void Awake()
    {
        // The scene starts with rmd at 0, so no picture is mirrored before the player first
        // changes room.
        rmd = 0;
    }

    void Update()
    {
        // Example: with rmd = 4, all nine are cleared and then only pos4 is flipped. With rmd = 0,
        // the default branch clears all nine and flips none.
        switch (rmd)
        {
            case 1:
                posSetUp();
                pos1.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 2:
                posSetUp();
                pos2.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 3:
                posSetUp();
                pos3.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 4:
                posSetUp();
                pos4.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 5:
                posSetUp();
                pos5.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 6:
                posSetUp();
                pos6.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 7:
                posSetUp();
                pos7.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 8:
                posSetUp();
                pos8.GetComponent<SpriteRenderer>().flipX = true;
                break;
            case 9:
                posSetUp();
                pos9.GetComponent<SpriteRenderer>().flipX = true;
                break;
            default:
                posSetUp();
                break;

        }

        // In room 9 all pictures are hidden every frame, leaving the room free for the goal exit.
        // Elsewhere they are shown, as a run sent back from room 9 needs them again.
        posSetActive(player.roomNumber != 9);
    }

    /// <summary>
    /// Clearing every flipX first means only the picture flipped afterwards in Update stays
    /// mirrored.
    /// </summary>
    void posSetUp()
    {
        pos1.GetComponent<SpriteRenderer>().flipX = false;
        pos2.GetComponent<SpriteRenderer>().flipX = false;
        pos3.GetComponent<SpriteRenderer>().flipX = false;
        pos4.GetComponent<SpriteRenderer>().flipX = false;
        pos5.GetComponent<SpriteRenderer>().flipX = false;
        pos6.GetComponent<SpriteRenderer>().flipX = false;
        pos7.GetComponent<SpriteRenderer>().flipX = false;
        pos8.GetComponent<SpriteRenderer>().flipX = false;
        pos9.GetComponent<SpriteRenderer>().flipX = false;
    }

    /// <summary>
    /// Sets the same active state on all nine pictures together.
    /// </summary>
    void posSetActive(bool active)
    {
        pos1.SetActive(active);
        pos2.SetActive(active);
        pos3.SetActive(active);
        pos4.SetActive(active);
        pos5.SetActive(active);
        pos6.SetActive(active);
        pos7.SetActive(active);
        pos8.SetActive(active);
        pos9.SetActive(active);
    }
}
