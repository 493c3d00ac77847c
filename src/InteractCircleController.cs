/*
 * Shows a hold-progress circle whose inner part scales with fillAmount, and plays a one-shot press
 * animation on request. PlayerController writes fillAmount while Space is held and calls
 * PlayButtonPressAnimation on a short press; while that runs, pressAnimation stops Update from
 * changing visibility or scale.
 */
using System.Collections;
using UnityEngine;

public class InteractCircleController : MonoBehaviour
{
    public float fillAmount;
    public GameObject InnerCircle;
    public Animator animator;
    private bool pressAnimation;

    void Start()
    {
        animator.enabled = false;
    }

    void Update()
    {
        if (!pressAnimation)
        {
            if (fillAmount > 0f)
            {
                gameObject.GetComponent<Renderer>().enabled = true;
                InnerCircle.SetActive(true);
                // Scale follows fillAmount on x and y, so 0.5 gives a half-size inner circle; at 0
                // or below both renderers are hidden.
                InnerCircle.transform.localScale = new Vector3(fillAmount, fillAmount, 1f);
            }
            else
            {
                gameObject.GetComponent<Renderer>().enabled = false;
                InnerCircle.SetActive(false);
            }
        }
    }

    public void PlayButtonPressAnimation()
    {
        if (!pressAnimation)
        {
            pressAnimation = true;
            animator.enabled = true;
            animator.Play("InteractButtonPress");
            StartCoroutine(WaitForAnimation());
        }
    }

    private IEnumerator WaitForAnimation()
    {
        // Waits for normalized time 1, then a further 0.001 s, before disabling the animator and
        // clearing the flag so Update takes over again and a new press is accepted.
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.001f);
        animator.enabled = false;
        pressAnimation = false;
        Debug.Log("Animation finished!");
    }
}
