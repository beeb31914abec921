/*
 * Loads a named scene after turning off the child pause menu, or opens a URL. Awake must run first
 * so that the pause menu has been found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SceneAndURLLoader : MonoBehaviour
{
    PauseMenu m_PauseMenu;

    void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }
    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }

}
