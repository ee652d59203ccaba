using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu button handlers: one loads the Arena scene, the other quits the application.
/// </summary>
public class MainMenu : MonoBehaviour
{
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    public void PlayGame() //Loads game scene
    {
        SceneManager.LoadScene("Arena");
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
