/*
 * A pause overlay that slows the game while its object is active and is hidden by Awake at
 * startup. leave returns to the first scene, or quits the application when already there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    public static PauseManager Instance { get; private set; }
	PauseManager() { }
    

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void leave()
    {
        if (SceneManager.GetActiveScene().buildIndex>0)
        {
            // Destroy takes effect at the end of the frame, so GameManager.Instance can still be
            // used for the load on the next line.
            Destroy(FindObjectOfType<GameManager>().gameObject);
            GameManager.Instance.LoadScene(0);
        }
        else
        {
            Application.Quit();
        }
    }
    private void OnEnable()
    {
        // The game runs at one fifth speed while paused; OnDisable restores normal speed.
        Time.timeScale = 0.2f;
    }
    private void OnDisable()
    {
        Time.timeScale = 1;
    }
}
