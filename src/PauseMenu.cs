using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape toggles pause; timeScale 0 stops physics and WaitForSeconds, but Update and key input
/// keep running.
/// </summary>
public class PauseMenu : MonoBehaviour 
{
    public static bool GameIsPaused;    //Helplful if other functions need to know to retain gamePaused parameters
    public GameObject pauseMenu;    //Pause menu sprites

    public GameObject source;   //Helps with sound changes
    AudioSource sound;

    void Start()
    {
        sound = source.GetComponent<AudioSource>();
    }

	//Every update, checks if player wants to pause, resume, or has already made the decision
	void Update ()
     {
		 if (Input.GetKeyDown(KeyCode.Escape))
         {
             if (GameIsPaused)
             {
                 Resume();
             }
             else
             {
                 Pause();
             }
         }
    }
 
     //These all pretty much do what they sound like
     public void Resume()
     {
         GameIsPaused = false;
         pauseMenu.SetActive (false);
         Time.timeScale = 1f;
         sound.volume = 1;
     }

     public void Pause()
     {
         GameIsPaused = true;
         pauseMenu.SetActive (true);
         Time.timeScale = 0f;
         // Music drops to a quarter of its volume while paused.
         sound.volume = 0.25f;
     }

     public void Menu()
     {
         SceneManager.LoadScene("MainMenu");
         // LoadScene finishes at the end of the frame, so these resets still take effect and the
         // next scene starts unpaused.
         GameIsPaused = false;
         Time.timeScale = 1f;
     }

     public void Quit()
     {
         Debug.Log("Quitting Game...");
         Application.Quit();
     }
 
}
