using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncLoad : MonoBehaviour
{
    public bool activateFinale = false;       //Determines whether the game can or can't transition scenes
    public bool activateKitchen = false;

    AsyncOperation asyncFinale;     //AsyncOperation loads the next scene while checking progress
    AsyncOperation asyncKitchen;    //There are two, since the game has two second scenes the player could go to

    // Start is called before the first frame update
    void Start() //Preloads both scenes as the game begins and stops them from activating
    {
        // Both loads start at once with activation held back, so each sits near 0.9 progress until
        // its flag is set; scenes are picked by build index 3 and 2, so reordering the build list
        // changes which scene loads.
        asyncFinale = SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
        asyncFinale.allowSceneActivation = false;
        asyncKitchen = SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
        asyncKitchen.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update() //Tells the player how much progress has been made in loading the level, so when they enter they won't have to face a loading screen and will be ready to play
    {
        // isDone stays false while activation is held, so this logs every frame until the scene
        // activates.
        if (!asyncFinale.isDone){
            Debug.Log(asyncFinale.progress * 100);
        }

        if (!asyncKitchen.isDone){
            Debug.Log(asyncKitchen.progress * 100);
        }

        // The flags are only read here, so a scene activates on the frame after another script
        // sets its flag.
        if (activateFinale)
        {
            asyncFinale.allowSceneActivation = true;
        }

        if (activateKitchen)
        {
            asyncKitchen.allowSceneActivation = true;
        }
    }
}
