/*
 * Turns a player's hard landing in this trigger into a burst: a wave object, particles and a sound
 * just below the player, then numDiamonds diamonds pushed upward from random points around this
 * object.
 */
using System;
using UnityEngine;

public class DiamondUp : MonoBehaviour
{
    private Rigidbody diamond;
    public float pressure = 0.2f;
    public float force = 100;
    public int numDiamonds = 10;
    public float ray = 5;
    public Transform wave;
    public ParticleSystem ps;
    public AudioClip swoosh;

    public Rigidbody[] diamonds = new Rigidbody[3];


    private void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player"))
        {
            Rigidbody playerBody = other.GetComponent<Rigidbody>();
            Vector3 speed = playerBody.velocity;
            // A landing needs a falling speed above 1 that is lower than both horizontal
            // components: (0, -3, 0) passes, (-4, -3, 0) fails.
            if (speed.y < -1 && speed.y < speed.x && speed.y < speed.z && speed.magnitude > 1)
            {
                Vector3 pos = other.GetComponent<Transform>().position;
                pos.y = pos.y - 0.2f; 
                Instantiate(wave, pos, Quaternion.identity);
                ps.Play();
                AudioSource.PlayClipAtPoint(swoosh, pos);
                for (int i = 0; i < numDiamonds; i++)
                {
                    diamond = diamonds[UnityEngine.Random.Range(0, 3)];
                    Vector3 spawnPos = transform.position + UnityEngine.Random.insideUnitSphere * ray;
                    // Height is fixed at 2, so ray only spreads spawns sideways.
                    spawnPos.y = 2;
                    Rigidbody spawn = Instantiate(diamond, spawnPos, Quaternion.identity);
                    spawn.AddForce(Vector3.up * force);


                }
            }

        }

    }
    void OnTriggerExit(Collider other)
    {
    }
}
