/*
 * Runs a click-through conversation when the player enters this object's trigger. Children named
 * Speech1, Speech2 and so on are shown one per click while the player is frozen sideways and
 * flagged as talking. After the last bubble the object deactivates itself and activates nextUp.
 */
using UnityEngine;

public class SpeechControl : MonoBehaviour
{
    private GameObject player;
    private int currentBubble;
    private GameObject bubble;
    private bool bubbleDisplayed;
    private bool isSkeleton;
    /// <summary>
    /// Ends as its inspector value plus the count of descendants named Speech-something, added in
    /// Start; the talk ends once currentBubble passes it.
    /// </summary>
    public int stopBubble;
    public GameObject nextUp;
    public GameObject pauseMenu;

    void Start()
    {
        player = GameObject.Find("Player");
        // Passing true includes inactive children, which matters because every bubble starts
        // hidden.
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.gameObject.name.StartsWith("Speech"))
                stopBubble++;
        }
        pauseMenu = FindObject(GameObject.Find("Pause"), "Pause Menu");
    }

    void Update()
    {
        if (bubbleDisplayed)
        {
            // Clicks wait for the first bubble, which the skeleton shows late.
            if (Input.GetMouseButtonDown(0) && !pauseMenu.activeInHierarchy && currentBubble > 0)
                DisplayBubble();

            // With three bubbles stopBubble is 3, so the click on Speech3 raises currentBubble to
            // 4, and with no Speech4 the else branch ends the talk.
            if (currentBubble <= stopBubble)
            {
                player.GetComponent<PlayerController>().talking = true;
            }
            else
            {
                player.GetComponent<PlayerController>().talking = false;
                Debug.Log("SpeechControl Update");
                bubbleDisplayed = false;
                gameObject.SetActive(false);
                if(nextUp != null)
                    nextUp.SetActive(true);
            }

            //special cases
            if (isSkeleton && currentBubble == 1)
            {
                // Runs every frame while the first bubble is up.
                gameObject.transform.parent.gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            GameObject parentObject = gameObject.transform.parent.gameObject;
            //special cases
            if (parentObject.name == "Skeleton")
            {
                parentObject.GetComponent<Animator>().SetTrigger("Collapse");
                isSkeleton = true;
                // The first bubble waits two seconds for the collapse animation; clicks before it
                // do nothing.
                Invoke("DisplayBubble", 2);
            }
            else
            {
                DisplayBubble();
            }

            bubbleDisplayed = true;
            // Zeroes only horizontal speed, so a player in the air still falls.
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, player.GetComponent<Rigidbody2D>().velocity.y);
            player.GetComponent<PlayerController>().talking = true;
        }
    }

    private void DisplayBubble()
    {
        if (bubble != null)
            bubble.SetActive(false);
        currentBubble++;
        // A null result shows nothing, which is how stepping past the last bubble leaves the
        // screen empty.
        bubble = FindObject(gameObject, "Speech" + currentBubble);
        if (bubble != null)
            bubble.SetActive(true);
    }

    /// <summary>
    /// Searches the parent and all its descendants, inactive ones included, and returns the first
    /// exact name match or null.
    /// </summary>
    public static GameObject FindObject(GameObject parent, string name)
    {
        foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

}
