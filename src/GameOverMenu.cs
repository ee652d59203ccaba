using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start; the death handler shows it again.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnPlayerFSMDeathHandler()
    {
        gameObject.SetActive(true);
        // Frees the cursor so the menu buttons can be clicked.
        Cursor.lockState = CursorLockMode.None;
    }
    public void MainMenu()
    {
        // Stats are reset before loading, since StatsManager survives scene loads.
        StatsManager.instance.ResetStats();
        SceneManager.LoadScene("Main Menu");
    }
    public void Restart()
    {
        StatsManager.instance.ResetStats();
        SceneManager.LoadScene("Arena");
    }
}
