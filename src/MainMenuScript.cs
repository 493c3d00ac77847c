/*
 * GoToScene replaces the current scene with the named one; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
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
