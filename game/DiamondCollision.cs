/*
 * Gives each diamond a random mass, credits its score to a touching player and removes it, or
 * removes it one second after it hits anything not tagged Coin.
 */
using System;
using UnityEngine;

public class DiamondCollision : MonoBehaviour
{
    public float massMax = 0.1f;
    public float massMin = 0.3f;
    public AudioClip mp3c;
    public int score = 3;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().mass = UnityEngine.Random.Range(massMin, massMax);
    }

    public void OnCollisionEnter(Collision col)
    {
       
        // The touching player must carry a ScoreScript.
        if (col.collider.CompareTag("Player"))
        {
            col.gameObject.GetComponent<ScoreScript>().add(score);
            AudioSource.PlayClipAtPoint(mp3c, transform.position);
            Destroy(gameObject);
        }

        if (!col.collider.CompareTag("Coin"))
        {
            Destroy(gameObject, 1);
        }
       
        
    }


}
