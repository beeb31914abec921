using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// A click reloads, by name, the first currently loaded scene. This restarts the level.
/// </summary>
public class LevelReset : MonoBehaviour, IPointerClickHandler // required interface when using the OnPointerClick method.
{
    //Implement this method to receive a callback when the user clicks.
    public void OnPointerClick(PointerEventData data)
    {
        // Reset level.
        SceneManager.LoadScene(SceneManager.GetSceneAt (0).name);
    }

    void Update()
    {
    }
}
