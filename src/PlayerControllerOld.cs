/*
 * Runs a 2D player: horizontal input sets velocity, sprite facing and the move or idle animation,
 * and a Space press is timed from press to release. Hold progress goes to InteractCircleController
 * each frame. Releasing at or past interactHoldTimeAmount plays the long sound and pushes
 * Block-tagged bodies in range; an earlier release triggers the circle's press animation and the
 * short sound. Nothing responds until the 3 s coroutine toggles controlEnabled.
 */
using System.Collections;
using UnityEngine;

public class PlayerControllerOld : MonoBehaviour
{
    public bool controlEnabled;
    public float moveSpeed = 10f;
    public float jumpForce = 10f;
    public float pushForce = 10f;
    public Vector3 boxSize = new Vector3(1f, 1f, 1f);
    public LayerMask groundLayer;
    private Rigidbody2D rb;
    private bool isGrounded;
    public SpriteRenderer spriteRenderer;
    public Animator animator;
    public GameObject InteractCircle;
    public float interactHoldTimeAmount;
    private float interactHoldStartTime;
    private bool isInteracting;
    public AudioSource audioSrc;
    public AudioClip LongPressActionSound;
    public AudioClip ShortPressActionSound;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // After 1 s the idle animation starts; after 3 s controlEnabled is inverted, so a true
        // inspector value disables control at that point instead.
        StartCoroutine(ChangeAnimationWithDelay(1f, "PlayerIdle"));
        StartCoroutine(ToggleControls(3f));
        Debug.Log(controlEnabled);
    }

    void Update()
    {
        // An early return leaves the body to physics and skips press tracking entirely.
        if (!controlEnabled)
            return;

        isGrounded = Physics2D.Raycast(transform.position, Vector2.down, 0.1f, groundLayer);
        float moveInput = Input.GetAxis("Horizontal");
        // Axis values between -0.01 and 0.01 count as no input, so a smoothed value easing toward
        // rest shows idle.
        if (moveInput > 0.01f)
        {
            spriteRenderer.flipX = false;
            animator.Play("PlayerMove");
        }
        else if (moveInput < -0.01f)
        {
            spriteRenderer.flipX = true;
            animator.Play("PlayerMove");
        }
        else
        {
            animator.Play("PlayerIdle");
        }
        // Only x is driven by input and y comes from physics; moveSpeed 10 at full input gives 10
        // units per second.
        rb.velocity = new Vector2(moveInput * moveSpeed, rb.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            isInteracting = true;
            interactHoldStartTime = Time.time;
        }

        if (isInteracting)
        {
            // Each held second adds 1 to the fill until it reaches 1, e.g. 0.25 s held gives 0.25,
            // independent of the long-press threshold.
            InteractCircle.GetComponent<InteractCircleController>().fillAmount = Mathf.Clamp01(Time.time - interactHoldStartTime);
            if (Input.GetKeyUp(KeyCode.Space))
            {
                float holdDuration = Time.time - interactHoldStartTime;
                InteractCircle.GetComponent<InteractCircleController>().fillAmount = 0f;
                // Duration is measured from the press frame; at threshold 1.0, a 1.2 s hold is
                // long and a 0.6 s hold is short, and the fill is zeroed first so the circle
                // hides.
                if (holdDuration >= interactHoldTimeAmount)
                {
                    PerformLongHoldAction();
                }
                else
                {
                    InteractCircle.GetComponent<InteractCircleController>().PlayButtonPressAnimation();
                    PerformShortHoldAction();
                }
                isInteracting = false;
            }
        }
    }

    private void PerformLongHoldAction()
    {
        Debug.Log("Long hold action performed.");
        audioSrc.clip = LongPressActionSound;
        audioSrc.Play();
        PushBlocks();
    }

    private void PerformShortHoldAction()
    {
        Debug.Log("Short hold action performed.");
        audioSrc.clip = ShortPressActionSound;
        audioSrc.Play();
    }

    private void PushBlocks()
    {
        // Tests an unrotated box of boxSize's x and y around the player on every layer and pushes
        // only colliders tagged Block.
        foreach (Collider2D hit in Physics2D.OverlapBoxAll(transform.position, boxSize, 0f))
        {
            if (hit.CompareTag("Block"))
            {
                PushBlock(hit.gameObject);
            }
        }
    }

    private void PushBlock(GameObject block)
    {
        // Pushes the way the player faces: along the transform's right, or against it when the
        // sprite is flipped to face left.
        Vector3 direction = spriteRenderer.flipX ? -transform.right : transform.right;
        // As an impulse, pushForce is an instant change in momentum, so lighter blocks travel
        // faster.
        block.GetComponent<Rigidbody2D>().AddForce(direction * pushForce, ForceMode2D.Impulse);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Outlines the push box in the editor when this object is selected.
        Gizmos.DrawWireCube(transform.position, boxSize);
    }

    private IEnumerator ChangeAnimationWithDelay(float time, string animationName)
    {
        yield return new WaitForSeconds(time);
        Debug.Log("Co-routine resumed after " + time + " seconds.");
        animator.Play(animationName);
    }

    private IEnumerator ToggleControls(float time)
    {
        yield return new WaitForSeconds(time);
        Debug.Log("Co-routine resumed after " + time + " seconds.");
        controlEnabled = !controlEnabled;
    }
}
