// Stand-in for the Standard Assets PauseMenu: MenuOff closes the menu and lets time run again.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        Time.timeScale = 1f;
    }
}
