/*
 * Loads the scene named by GoToScene's argument in place of the current one; Start and Update are
 * empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsScript : MonoBehaviour
{
    void Start()
    {
    }

    public void GoToScene(string Scene)
    {
        SceneManager.LoadScene(Scene);
    }

    void Update()
    {
    }
}
