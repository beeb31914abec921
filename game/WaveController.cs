using UnityEngine;

public class WaveController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponentInChildren<Animator>().Play("Torus|TorusAction");
        // Removes the wave one second after spawn, whatever the animation length.
        Destroy(gameObject, 1);
    }
}
