using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ending scene: plays the FinalSpeech intro, then the win or lose speech, then fades in the
/// matching dish and allows quitting.
/// </summary>
public class Finale : MonoBehaviour
{
    public int currentBubble = 0;   //Holder for dialogue, the game is complete when currebtBubble>stopBubble
    GameObject bubble;
    GameObject player;

    bool bubbleDisplayed;

    GameObject finalSpeech; //Final speech is the introduction to the ending options
    GameObject currentHolder;   //Determines which set of dialogue to use when the player walks through

    SpriteRenderer finalFood;   //Food sprite appears darkly, brightens when the game ends

    bool finished;  //Player might want to do spacebar to quit

    public int wonGame; //Whether the player got both parts right in one attempt, will determine the dialogue used at the very end
    public int stopBubble;  //Marker switch to shift to the next set of dialogue
    public GameObject pauseMenu;    //Purpose is to help with progressing dialogue

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        player.GetComponent<PlayerController>().talking = true;     //Can't move during cutscenes
        pauseMenu = FindObject(GameObject.Find("Pause"), "Pause Menu"); //The pause menu is where the player leaves the cutscene, finds it to help determine when to switch to new dialogue text
        // Reads the score stored by the level 3 chef; 1 means won, and anything else, including
        // the default 0 when never set, takes the losing branch.
        wonGame = PlayerPrefs.GetInt("score");  //Baseline for which end of dialogue the player gets

        finalSpeech = GameObject.Find("FinalSpeech");
        currentHolder = finalSpeech;    //Start with introductory dialogue, determine winning or losing later
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Platforms")  //Platforms are every type of 2D-collider that the player can collide with
        {
            // stopBubble ends up as the intro count plus the ending count, so numbering continues
            // across both holders.
            Transform[] bubbles = finalSpeech.GetComponentsInChildren<Transform>(true); //Collect information on the finalSpeech dialogue from the beginning when you need it
            foreach (Transform bub in bubbles)
            {
                if (bub.name.StartsWith("Speech"))
                {
                    stopBubble++;   //How far into the dialogue the intro should last
                }
            }

                bubbleDisplayed = true;
                // Speech1 is taken from FinalSpeech before currentHolder switches to the ending;
                // Update reads the rest of the intro from FinalSpeech.
                DisplayBubble(currentHolder);   //Dialogue parent should be appropriate


            // The ending holder's bubbles must continue the numbering, since currentBubble is not
            // reset; with 4 intro bubbles the ending's first must be named Speech5.
            if (wonGame == 1)   //Get an idea of what set of dialogue will be next
            {
                currentHolder = GameObject.Find("WinSpeech");  //Success dialogue

                Transform[] winBubbles = currentHolder.GetComponentsInChildren<Transform>(true);
                foreach (Transform winBub in winBubbles)
                {
                    if (winBub.name.StartsWith("Speech"))
                    {
                        stopBubble++;
                    }
                }
            }
            else
            {
                currentHolder = GameObject.Find("LoseSpeech");  //Failure dialogue

                Transform[] failBubbles = currentHolder.GetComponentsInChildren<Transform>(true);
                foreach (Transform failBub in failBubbles)
                {
                    if (failBub.name.StartsWith("Speech"))
                    {
                        stopBubble++;
                    }
                }
            }

            
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (bubbleDisplayed)
        {
            //Go to the next section of dialogue when the player clicks
            if (Input.GetMouseButtonDown(0) && pauseMenu.activeInHierarchy == false)
            {
                // The intro's own bubbles come first, then the win or lose holder's.
                DisplayBubble(FindObject(finalSpeech, "Speech" + (currentBubble + 1)) != null ? finalSpeech : currentHolder);
            }

            // Finishing needs currentBubble to pass stopBubble, so one click past the last bubble
            // starts the ending.
            if (currentBubble <= stopBubble)
            {
                player.GetComponent<PlayerController>().talking = true;   //Stops moving in the cutscene
            }

            else
            {
                if (wonGame == 1)
                {
                    finalFood = GameObject.Find("Lasagna").GetComponent<SpriteRenderer>(); //Sprite that appears after the cutscene if the player gave the correct foods to the chef
                    StartCoroutine(End());  //Switch brightness of the food picture (which is dark when the game ends), begin wrap-up

                }
                else
                {
                    finalFood = GameObject.Find("Sludge").GetComponent<SpriteRenderer>();   //Bad ending picture
                    StartCoroutine(End());

                }

                // Cleared in the same frame so End starts only once.
                bubbleDisplayed = false;
            }

            
        }

        // finished is set only at the end of End, so Space does nothing before the dish and quit
        // text appear.
        if (finished == true && Input.GetKeyDown(KeyCode.Space))    //After the game is beaten, can press spacebar to quit
        {
            Debug.Log("Quitting...");
            Application.Quit(); //Quits the player out of the application (only works on a downloaded executable, not through Unity)
        }
    }

    IEnumerator End()
    {
        // Alpha rises by 0.05 every 0.1 s; starting at 0 it takes 21 steps, about 2.1 s, because
        // the loop runs until alpha exceeds 1.
        while (finalFood.color.a <= 1)  //Make the picture of selected food brighter over time
        {
            finalFood.color = new Color(finalFood.color.r, finalFood.color.g, finalFood.color.b, finalFood.color.a + 0.05f);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(3); //Let the picture stay for three seconds

        // QuitText may be inactive, so it is found through FindObject, which includes inactive
        // children.
        FindObject(GameObject.Find("Quit"), "QuitText").SetActive(true);    //After the picture shows, the player is free to choose whether or not to quit the application
        finished = true;
    }

    //Deactivates current text, activates the next
    void DisplayBubble(GameObject bubbleContainer)
    {
        if (bubble != null)  //If there's a current piece of dialogue, make it disappear
        {
            bubble.SetActive(false);
        }

        currentBubble++;

        bubble = FindObject(bubbleContainer, "Speech" + currentBubble.ToString());   //Establish the new piece of dialogue

        if (bubble != null)  //If the next piece exists, make it happen
        {
            bubble.SetActive(true);
        }
    }

    //Finds the bubble amongst sibling objects
    public static GameObject FindObject(GameObject parent, string name)
    {
        Transform[] trs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }


}
