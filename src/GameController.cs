/*
 * Loads scenes by name, either replacing the open ones or additively, and runs a pause menu whose
 * visibility and the game's time scale change together. Two coroutines poll the pause animator
 * until its clip finishes, then set a panel state or time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public GameObject PauseMenuUIPanel;
    public Animator PauseMenuAnimator;

    void Start()
    {
    }

    void Update()
    {
    }

    public void GoToScene(string Scene)
    {
        SceneManager.LoadScene(Scene);
    }

    public void TogglePauseMenu()
    {
        PauseMenuUIPanel.SetActive(!PauseMenuUIPanel.activeSelf);
        // Reads activeSelf after the flip, so showing the panel freezes time at 0 and hiding it
        // restores 1.
        Time.timeScale = PauseMenuUIPanel.activeSelf ? 0 : 1;
    }

    public void LoadSceneAdditive(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }

    private IEnumerator SetActivePanelDelayed(bool state)
    {
        // Yielding null rechecks once per frame until layer 0's current state has played through
        // once.
        while (PauseMenuAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        Debug.Log("Animation finished!");
        PauseMenuUIPanel.SetActive(state);
    }

    private IEnumerator TimeScaleDelayed(int timespeed)
    {
        while (PauseMenuAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        Debug.Log("Animation finished!");
        Time.timeScale = timespeed;
    }
}
