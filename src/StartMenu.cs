/*
 * Drives the title menu buttons and the intro zoom. Play hides the menu, shows the pause canvas
 * and starts a zoom that FixedUpdate runs, shrinking the camera toward targetSize while raising
 * GrayBack's alpha, then showing startText. Instructions and Credits swap the menu for a panel and
 * remember it for Back.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenu : MonoBehaviour
{
    public GameObject startMenu;
    public GameObject pauseCanvas;
    public GameObject instructions;
    public GameObject credits;
    public GameObject startText;
    public Camera cam;

    public float colorStep;
    public Color colorImage;
    public float startA;
    Graphic image;

    public float stepSize = 0.1f;
    public float targetSize = 10.3f;
    public float colorTarget = 200f/255;
    public int numSteps;
    bool zoomCamera;
    public GameObject currentlyOpen; //for the back button

    void Start()
    {
        // Example: size 12.3 with targetSize 10.3 and stepSize 0.1 gives 20 steps, the cast
        // truncating toward zero.
        numSteps = (int)((cam.orthographicSize-targetSize)/stepSize);
        image = GameObject.Find("GrayBack").GetComponent<Graphic>();
        colorImage = image.color;
        // Spreads the fade so alpha nears colorTarget over numSteps steps, e.g. from 0.2 over 20
        // steps each adds about 0.029.
        colorStep = (colorTarget - colorImage.a) / numSteps;
        startA = colorImage.a;
        
    }

    private void FixedUpdate()
    {
        if(zoomCamera){
            // Stops once at or below targetSize, so the last step can pass it by less than
            // stepSize.
            if(cam.orthographicSize > targetSize){
                cam.orthographicSize -= stepSize;
                image.color = new Color(image.color.r, image.color.g,  image.color.b, image.color.a+colorStep);
            }
            else{
                zoomCamera = false;
                startText.SetActive(true);
            }
        }
    }

    public void Play()
    {
        zoomCamera = true; //will trigger in FixedUpdate   
        startMenu.SetActive(false);
        pauseCanvas.SetActive(true); //makes pause canvas active before start button is pressed so that when it pauses the start button and canvas deactivates and Pause Canvas is left active
    }

    public void Instructions()
    {
        startMenu.SetActive(false);
        instructions.SetActive(true);
        currentlyOpen = instructions;
    }

    public void Credits()
    {
        startMenu.SetActive(false);
        credits.SetActive(true);
        currentlyOpen = credits;
    }

    public void Back()
    {
        currentlyOpen.SetActive(false);
        startMenu.SetActive(true);
    }

    public void Quit()
    {
        Debug.Log("Quitting Game...");
        Application.Quit();
    }

    

}
