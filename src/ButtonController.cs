/*
 * Button handlers that zero the shared GameControl score and reload scene 1, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{
    public void RestartGame()
    {
        GameObject.FindObjectOfType<GameControl>().score = 0;

        SceneManager.LoadScene(1);
    }
    
    public void ExitGame()
    {
        Application.Quit();
    }
}
