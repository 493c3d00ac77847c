/*
 * Fires each animator's trigger in turn, waiting between them, then loads nextSceneName. Any key
 * press switches to faster playback and shorter gaps for the rest of the run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
    public Animator[] animators;
    public string[] animationTriggers;
    public string nextSceneName;
    public float normalDelayBetweenAnimations = 1f;
    public float fastDelayBetweenAnimations = 0.5f;
    public float normalAnimationSpeed = 1f;
    public float fastAnimationSpeed = 2f;
    private float currentAnimationSpeed = 1f;
    private bool speedUpAnimations;

    void Start()
    {
        StartCoroutine(PlayAnimationsInSequence());
    }

    private IEnumerator PlayAnimationsInSequence()
    {
        for (int i = 0; i < animators.Length; i++)
        {
            // animationTriggers needs at least as many entries as animators, matched by index.
            animators[i].SetTrigger(animationTriggers[i]);
            UpdateAnimationSpeed();
            float delay = speedUpAnimations ? fastDelayBetweenAnimations : normalDelayBetweenAnimations;
            // Gaps after the first are divided by 2.5: normally 1 s, then 0.4 s; after a key
            // press, 0.2 s.
            delay /= i > 0 ? 2.5f : 1f;
            yield return new WaitForSeconds(delay);
        }
        // The last pause is 1 s at normal speed and 0.5 s at speed 2.
        yield return new WaitForSeconds(1f / currentAnimationSpeed);
        SceneManager.LoadScene(nextSceneName);
    }

    private void UpdateAnimationSpeed()
    {
        // Starts at index 1, so the first animator keeps its own speed.
        for (int i = 1; i < animators.Length; i++)
        {
            animators[i].speed = currentAnimationSpeed;
        }
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            speedUpAnimations = true;
            currentAnimationSpeed = fastAnimationSpeed;
            UpdateAnimationSpeed();
        }
    }
}
