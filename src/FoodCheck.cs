using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chef check for one food: with the food collected it plays Found and drops the food away; without
/// it the first touch is silent and later touches play NotFound.
/// </summary>
public class FoodCheck : MonoBehaviour
{
    GameObject player;
    public string foodString = "";    //To check the correct food name
    public int fallHeight = -20;    //Height when some food items die

    int currentBubble = 0;  //Dialogue index

    GameObject bubble;

    public int stopBubble;  //When the index counts to this, the dialogue has ended
    public GameObject correctResponse;  //Parent for relevant dialogue

    bool bubbleDisplayed;
    bool foodFound; //Evidence the player has come in contact with the required food

    public int foundNum;
    public int notFoundNum;

    public GameObject desiredFood;  //The food the player came in contact with

    Image panelImage;   //Image on the screen's background (more helpful for the future)

    GameObject parent;  //The game object holding the foodCheck script
    bool firstTry = true;   //Purpose is to help the player get the right collected food item onscreen

    public GameObject pauseMenu;    //Purpose is to help with progressing dialogue

    // Start is called before the first frame update
    void Start()
    {
        //Set up variables
        player = GameObject.Find("Player");
        // NotFound is the default holder so a touch without the food shows the rejection dialogue.
        correctResponse = FindObject(this.gameObject, "NotFound");
        

        foreach(Transform bub in FindObject(this.gameObject, "Found").GetComponentsInChildren<Transform>(true))
        {
            if(bub.gameObject.name.StartsWith("Speech"))
            {
                foundNum++;
            }
        }

        foreach (Transform bub in FindObject(this.gameObject, "NotFound").GetComponentsInChildren<Transform>(true))
        {
            if (bub.gameObject.name.StartsWith("Speech"))
            {
                notFoundNum++;
            }
        }

        // Matches the default holder; it switches to foundNum only when the food is collected.
        stopBubble = notFoundNum;

        // foodString must match a child name under Food; if none does, desiredFood stays null and
        // the NotFound dialogue plays on every touch.
        desiredFood = FindObject(GameObject.Find("Food"), foodString);

        panelImage = GameObject.Find("Blur").GetComponent<Image>();
        parent = transform.parent.gameObject;
        pauseMenu = FindObject(GameObject.Find("Pause"), "Pause Menu");
    }

    // Update is called once per frame
    void Update()
    {
        if (bubbleDisplayed)
        {
            //Go to the next section of dialogue when the player clicks
            if (Input.GetMouseButtonDown(0) && pauseMenu.activeInHierarchy == false)
            {
                DisplayBubble();
            }

            if (currentBubble <= stopBubble)    //whether dialogue lasts another step
            {
                player.GetComponent<PlayerController>().talking = true;
            }
            else
            {
                bubbleDisplayed = false;
                if (foodFound)
                {
                    // The player stays frozen through the fade and fall; RemoveParent gives
                    // control back at its end.
                    StartCoroutine(RemoveParent()); //If the food is found, disappear the for
                }
                else
                {
                    player.GetComponent<PlayerController>().talking = false;
                    Debug.Log("FoodCheck Update");
                }
                
            }
        }
    }

    //Disappear the food item, hide the player's mistake, and prepare them for the next try
    IEnumerator RemoveParent()
    {

        // Called before the wait so the inventory slot clears right away.
        desiredFood.GetComponent<FoodCollect>().ingredientReset();  //empty the player inventory

        yield return new WaitForSeconds(0.5f);  //Allow the player to stop speaking

        //Darken the screen to hide foody "death"
        float alpha = 0.0f;
        // Fades in 11 steps of 0.1 from 0 to 1.0, about 0.55 s, so the food's fall is hidden.
        while (alpha < 1.1)
        {
            panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, alpha);
            yield return new WaitForSeconds(0.05f);
            alpha += 0.1f;
        }


        //Make foods fall through floor, stone golem has own rules
        if (parent.name == "StoneGolem")
        {
            // A new Rigidbody2D lets gravity drop this object; the others fall by their collider
            // turning into a trigger, which assumes they already have a body.
            parent.AddComponent<Rigidbody2D>();
        }
        else
        {
            parent.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        //Wait until the foody has definitely fallen off screen
        yield return new WaitUntil(() => parent.transform.position.y <= fallHeight);

        //Onscreen focus can return to player now, since food isn't involved
        alpha = panelImage.color.a;
        // Counts down in 0.1 steps until below zero, so the panel ends at or close to fully clear.
        while (alpha >= 0f)
        {
            panelImage.color = new Color(panelImage.color.r, panelImage.color.g, panelImage.color.b, alpha);
            yield return new WaitForSeconds(0.05f);
            alpha -= 0.1f;
        }

        player.GetComponent<PlayerController>().talking = false;

        //Remove the fallen foody from the level
        Debug.Log("FoodCheck RemoveParent");
        parent.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Only start food processes if the player initiates them
        if (collision.gameObject.name == "Player")
        {
            // Reset so each visit restarts at Speech1 while any old bubble stays referenced and
            // gets hidden first.
            currentBubble = 0;  //Set dialogue index back to zero, so that relevant dialogue begins
            // Only horizontal speed is cleared so a player who lands mid-jump still falls.
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, player.GetComponent<Rigidbody2D>().velocity.y);  //Can't keep moving while cutscene begins
            player.GetComponent<PlayerController>().talking = true; //Assume player shouldn't be moving before

            //If checking the player's food, should know if they've acquired it or not
            if (desiredFood != null)
            {
                if (desiredFood.GetComponent<FoodCollect>().collected)
                {
                    //Winning dialogue, first time
                    correctResponse = FindObject(this.gameObject, "Found");
                    stopBubble = foundNum;
                    foodFound = true;
                }
                else
                {
                    //Losing dialogue, first time
                    if (firstTry && !desiredFood.GetComponent<FoodCollect>().collected)
                    {
                        firstTry = false;
                        player.GetComponent<PlayerController>().talking = false;
                        Debug.Log("FoodCheck OnTriggerEnter");
                        // Returning here skips bubbleDisplayed, so Update never handles this
                        // visit.
                        return; //Don't display the chef's rejection bubbles, the player shouldn't have to go through anything
                    }
                }
            }
            

            //Cutscene time
            DisplayBubble();

            bubbleDisplayed = true;
        }
    }

    //Deactivates current text, activates the next
    void DisplayBubble()
    {
        if (bubble != null)  //If there's a current piece of dialogue, make it disappear
        {
            bubble.SetActive(false);
        }

        currentBubble++;

        bubble = FindObject(correctResponse, "Speech" + currentBubble.ToString());   //Establish the new piece of dialogue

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
