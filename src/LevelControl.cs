using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One chef: the first visit to levels past Level1 plays an intro, later visits ask yes/no, and yes
/// hands over every carried food and moves on.
/// </summary>
public class LevelControl : MonoBehaviour
{
    public bool levelPassed = true; //Whether the player has gotten the right answers so far
    public bool firstEncounter = true;  //Determines dialogue parent, explains very first level (and what happens when the player returns)
    public GameObject nextLevel;    //This level will disappear when finished, and should turn on the next level in the game
    public string[] requiredFood;   //These are foods the player must have when talking to the corresponding chef (for the beginning only, the player will have some of these later on)
    public int currentLevel;    //The chef's number, determines next level (and some inventory changes within this object)

    public GameObject currentHolder;    //Dialogue holder, with relevant speech
    GameObject bubble;  //Lets the player tell story by clicking
    int currentBubble = 0;  //Holds dialogue index
    bool bubbleDisplayed;   //Whether the dialogue is being displayed
    public int stopBubble;  //Index where the speech should end

    /// <summary>
    /// Held as a field because the coroutine result is read after waitForAnswer yields back.
    /// </summary>
    KeyCode playerAnswer;   //Captures whether the player says yes or no to a question (necessary until function ends)

    GameObject player;
    bool givenToChef;   //Whether the player has closed their inventory and accepted the chef's yes/no methodology

    public GameObject pauseMenu;    //To help continue speech

    GameObject inventory1;  //The quantity of foods the player can hold fluctuates in levels
    GameObject inventory2;
    GameObject inventory3;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        inventory1 = GameObject.Find("Inventory-1");    //Initialize player inventory variables for future changes
        inventory2 = GameObject.Find("Inventory-2");
        inventory3 = GameObject.Find("Inventory-3");
        pauseMenu = FindObject(GameObject.Find("Pause"), "Pause Menu");
    }

    // Update is called once per frame
    void Update()
    {
        if (bubbleDisplayed)
        {
            //bubble++, new section of dialogue, when the player clicks
            if (Input.GetMouseButtonDown(0) && pauseMenu.activeInHierarchy == false)
            {
                DisplayBubble(currentHolder);
            }

            if (currentBubble <= stopBubble)    //Keep going if the index hasn't counted more than the maximum
            {
                player.GetComponent<PlayerController>().talking = true;
            }
            else
            {
                bubbleDisplayed = false;
                if (givenToChef)
                {
                    StartCoroutine(AdvanceLevel(currentLevel)); //When speech is over, if the player answered yes, begin the next phase of the cutscene
                }
                else
                {
                    player.GetComponent<PlayerController>().talking = false;    //If no, return control to the player
                    Debug.Log("LevelControl Update");
                }

            }
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator OnTriggerEnter2D as a coroutine, so the yes/no wait does not block
    /// the frame.
    /// </summary>
    private IEnumerator OnTriggerEnter2D(Collider2D collision)
    {
        //If the corresponding character is encountered (first time):
        if (collision.name == "Player")
        {
            // Level1 skips the intro; other levels play the intro once, and only a later touch
            // asks the question.
            if (transform.name == "Level1" || !firstEncounter)  //Level's first bubble can't be intro-style, level 2 is ok unless the player hasn't met the first chef yet
            {
                player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, player.GetComponent<Rigidbody2D>().velocity.y);    //Hold still for cutscene
                player.GetComponent<PlayerController>().talking = true;

                GameObject question = FindObject(FindObject(this.gameObject, "YorN"), "Question");   //Determines object for text in yes/no cutscene
                question.SetActive(true);
                // If the player leaves during the question, it still waits here and continues
                // after the answer.
                yield return waitForAnswer();   //Waits until player pushes y or n
                question.SetActive(false);

                if(playerAnswer == KeyCode.Y)   //Depending on player answer, sets up the correct set of dialogue next
                {
                    Debug.Log("YES");
                    currentHolder = FindObject(this.gameObject, "Yes");

                    Transform[] bubbles = currentHolder.GetComponentsInChildren<Transform>(true);
                    foreach (Transform bub in bubbles)
                    {
                        if (bub.name.StartsWith("Speech"))
                        {
                            // stopBubble keeps adding; OnTriggerExit2D must reset it and
                            // currentBubble, or a second visit inside the trigger keeps the old
                            // totals.
                            stopBubble++;   //When dialogue should stop
                        }
                    }

                    bubbleDisplayed = true; //Dialogue has begun

                    // Set only on yes, so the end of the dialogue calls AdvanceLevel; after no,
                    // control returns.
                    givenToChef = true;
                    DisplayBubble(currentHolder);   //Start dialogue
                }

                if (playerAnswer == KeyCode.N)
                {
                    //If no, repeat process for different dialogue parent
                    Debug.Log("NO");
                    currentHolder = FindObject(this.gameObject, "No");

                    Transform[] bubbles = currentHolder.GetComponentsInChildren<Transform>(true);
                    foreach (Transform bub in bubbles)
                    {
                        if (bub.name.StartsWith("Speech"))
                        {
                            stopBubble++;
                        }
                    }

                    bubbleDisplayed = true;
                    DisplayBubble(currentHolder);
                }
            }
            else if (transform.name != "Level1" && firstEncounter)
            {
                //If the player has encountered the first chef yet, but not this one, do the special intro cutscene
                currentHolder = FindObject(this.gameObject, "Intro" + currentLevel.ToString());

                Transform[] bubbles = currentHolder.GetComponentsInChildren<Transform>(true);
                foreach (Transform bub in bubbles)
                {
                    if (bub.name.StartsWith("Speech"))
                    {
                        stopBubble++;
                    }
                }

                bubbleDisplayed = true;
                DisplayBubble(currentHolder);

                firstEncounter = false;
            }

        }
    }

    /// <summary>
    /// Leaving resets the counters but not bubbleDisplayed or the shown bubble, so dialogue in
    /// progress carries on with a zero limit.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        //Stop dialogue from continuing if the player is getting o
        if (collision.name == "Player")
        {
            stopBubble = 0;
            currentBubble = 0;
        }
    }

    //Give the food away, pass the level, mess with inventory stuff:
    IEnumerator AdvanceLevel(int level)
    {
        GameObject foodHolder = GameObject.Find("Food");
        // The check must run before the resets below, since ingredientReset clears collected; any
        // missing food fails this level.
        foreach (string food in requiredFood)
        {
            // A requiredFood name with no match under Food makes FindObject return null and throws
            // here.
            if(!FindObject(foodHolder, food).GetComponent<FoodCollect>().collected)
            {
                levelPassed = false;
            }
        }

        // Iterates direct children only; each reset shifts later slots, so order between items
        // does not matter.
        foreach (Transform trs in foodHolder.transform)
        {
            FoodCollect fc = trs.GetComponent<FoodCollect>();
            if (fc != null)
            {
                if (fc.collected)
                {
                    fc.ingredientReset();
                }
            }
        }

        yield return new WaitForSeconds(0.5f);  //Allow a buffer of time so that it's easier to see the inventory reset, organizes food movements better
        if (level == 1) //Special inventory for level 1, three slots to two and center the empty slot, close off the last slot
        {
            // Level 1 goes to two slots: slot 1 moves to -0.8445 and slot 2 to 0.8445, taking the
            // y of slots 2 and 3.
            inventory1.transform.localPosition = new Vector2(-0.8445f, inventory2.transform.localPosition.y);
            inventory2.transform.localPosition = new Vector2(0.8445f, inventory3.transform.localPosition.y);
            inventory3.SetActive(false);
            player.GetComponent<PlayerController>().maxFood = 2;
        }

        if (level == 2) //Level 2 just centers and removes the last inventory slot
        {
            inventory1.transform.localPosition = new Vector2(0f, inventory2.transform.localPosition.y);
            inventory2.SetActive(false);
            player.GetComponent<PlayerController>().maxFood = 1;
        }

        if(level == 3)  //Third and final chef: check if the player has done well on all previous tests, make success dialogue (win/lose) depend on that, go to joke level
        {
            // The win needs all three chefs passed; Level1 and Level2 are found under Chef even
            // when inactive.
            if (FindObject(GameObject.Find("Chef"), "Level1").GetComponent<LevelControl>().levelPassed &&
                levelPassed &&
                FindObject(GameObject.Find("Chef"), "Level2").GetComponent<LevelControl>().levelPassed)
            {
                PlayerPrefs.SetInt("score", 1); //Finale script:      Determines win/lose dialogue
            }
            else
            {
                PlayerPrefs.SetInt("score", 0); //Finale script:      Determines win/lose dialogue
            }
            // Loads Kitchen by name, without using the held-back AsyncLoad operation; nothing
            // after this in the level 3 path needs this scene.
            SceneManager.LoadScene("Kitchen");
        }

        //Food appears if necessary
        if (nextLevel != null)
        {
            nextLevel.SetActive(true);
        }

        this.gameObject.SetActive(false);   //Chef no longer needs to interact with the player

        yield return null;
    }

    //All this does is store whether the player wants to give the food yet
    IEnumerator waitForAnswer()
    {
        // Checked once per frame; when both keys are pressed in the same frame, Y wins.
        bool done = false;
        while(!done)
        {
            if(Input.GetKeyDown(KeyCode.Y))
            {
                done = true;
                playerAnswer = KeyCode.Y;
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                done = true;
                playerAnswer = KeyCode.N;
            }


            yield return null;
        }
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
