/*
 * Each frame, feeds one player's input axes and jump button, picked by numPlayer as in
 * P1Horizontal, to the animator; it moves nothing itself.
 */
using UnityEngine;

public class NanoMovement : MonoBehaviour
{
    private Animator animator;
    private bool jump;
    public int numPlayer = 1;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        float horzInput = Input.GetAxis("P" + numPlayer + "Horizontal");
        float vertInput = Input.GetAxis("P" + numPlayer + "Vertical");
        jump = Input.GetButtonDown("P" + numPlayer + "Jump") || Input.GetButton("P" + numPlayer + "Jump");

        animator.SetFloat("horizontal", horzInput);
        animator.SetFloat("vertical", vertInput);
        animator.SetBool("isJumping", jump);
        // A 0.1 dead zone applies per axis, so drift of 0.05 leaves isMoving false; a held jump
        // also counts as moving.
        animator.SetBool("isMoving", horzInput < -0.1f || horzInput > 0.1f ||
                                  vertInput < -0.1f || vertInput > 0.1f ||
                                  jump);

    }

    void FixedUpdate()
    {
    }
}
