/*
 * Keeps one player's score, shows it in a text field and reveals a win image once it reaches win;
 * other scripts call add, and bumping a player plays a sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{
    public int playerScore = 0;
    [SerializeField]
    public int numplayer = 1;
    public int win = 1000;
    public Image imagewin;
    public Sprite img;
    public AudioClip mp3boing;
    public Text textui;


    // Start is called before the first frame update
    void Start()
    {
        imagewin.enabled = false;
    }

    public void add(int points)
    {
        playerScore += points;
        textui.text = "Score:\n" + playerScore;
        print("Player " + numplayer + " - Score :" + playerScore);
        // Shown only once: with win 1000, going from 998 to 1001 reveals it, and later gains skip
        // this block.
        if ((playerScore >= win) && !imagewin.enabled)
        {

            imagewin.enabled = true;
            imagewin.sprite = img;

        }

    }
    public void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("Player") && numplayer <= 2)
        {

            AudioSource.PlayClipAtPoint(mp3boing, transform.position);

        }


    }

}
