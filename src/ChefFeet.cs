using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the intro cutscene: the player is frozen from Start until the chef lands on Platforms and
/// every Speech bubble has been clicked through.
/// </summary>
public class ChefFeet : MonoBehaviour
{
    int currentBubble = 0;  //Holder for the dialogue bubble, indicates the dialogue is over (currentBubble>stopBubble)
    GameObject bubble;
    GameObject player;

    bool bubbleDisplayed;

    public int stopBubble = 0;  //Stops the dialogue from changing
    public GameObject pauseMenu;    //Purpose is to help with progressing dialogue


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        player.GetComponent<PlayerController>().talking = true;     //The player shouldn't be moving in the cutscene
        pauseMenu = FindObject(GameObject.Find("Pause"), "Pause Menu"); //The pause menu is where the player leaves the cutscene, finds it to help determine when to switch to new dialogue text


    }

    /// <summary>
    /// stopBubble is counted again on every entry, so a second landing adds the bubbles twice and
    /// lengthens the dialogue.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Platforms")  //Platforms are every type of 2D-collider that the player can collide with
        {
            GameObject parachute = GameObject.Find("Parachute");
            if (parachute != null)
            {
                parachute.SetActive(false); //If the cutscene is over, get rid of parachute on chef
            }

            Transform[] bubbles = GameObject.Find("IntroSpeech").GetComponentsInChildren<Transform>(true);   //Cutscene has the final bubble number, establish it when the player enters and talking truly begins
            foreach(Transform bub in bubbles)
            {
                if(bub.name.StartsWith("Speech"))
                {
                    stopBubble++;
                }
            }

            // DisplayBubble here shows Speech1, so currentBubble is 1 before any click.
            bubbleDisplayed = true;
            DisplayBubble();
        }
    }

    void Update()
    {
        if(bubbleDisplayed)
        {
            //Go to the next section of dialogue when the player clicks
            if(Input.GetMouseButtonDown(0) && pauseMenu.activeInHierarchy == false)
            {
                DisplayBubble();
            }

            // With 3 bubbles, the third click makes currentBubble 4, which is past stopBubble and
            // releases the player; no Speech4 exists, so nothing new is shown.
            if(currentBubble > stopBubble)  //If the cutscene is over
            {
                player.GetComponent<PlayerController>().talking = false;    //Allow the player to move again
                Debug.Log("ChefFeet Update");
                bubbleDisplayed = false;    //Cutscene finished, no need to revisit update
            }

            else
            {
                // Reasserted every frame so nothing else can unfreeze the player mid-dialogue.
                player.GetComponent<PlayerController>().talking = true;
            }
        }
    }

    //Deactivates current text, activates the next
    void DisplayBubble()
    {
        if(bubble != null)  //If there's a current piece of dialogue, make it disappear
        {
            bubble.SetActive(false);
        }

        currentBubble++;

        // Bubbles must be named Speech1, Speech2 and so on with no gaps; a missing number shows an
        // empty step but still counts.
        bubble = FindObject(GameObject.Find("IntroSpeech"), "Speech" + currentBubble.ToString());   //Establish the new piece of dialogue

        if(bubble != null)  //If the next piece exists, make it happen
        {
            bubble.SetActive(true);
        }
    }
    
    //Finds the bubble amongst sibling objects
    public static GameObject FindObject(GameObject parent, string name)
    {
        Transform[] trs= parent.GetComponentsInChildren<Transform>(true);
        foreach(Transform t in trs){
            if(t.name == name){
                return t.gameObject;
            }
        }
        return null;
    }
}
