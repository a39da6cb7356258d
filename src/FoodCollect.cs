using UnityEngine;

/// <summary>
/// Floating ingredient; its collected flag and numCollected slot number (1 to 3) drive the
/// inventory display.
/// </summary>
public class FoodCollect : MonoBehaviour
{
    //Floating effect
    float floatStep = 0.01f;
    /// <summary>
    /// The food bobs ±0.3 around its start height at 0.01 per physics step, about 60 steps from one
    /// end to the other.
    /// </summary>
    float heightDifference = 0.3f;
    bool floatControl = true;

    Vector3 startPosition;
    PlayerController controller;

    GameObject wholeInventory;
    GameObject inventory1;
    GameObject inventory2;
    GameObject inventory3;

    public string foodName;
    public bool collected;
    public GameObject inventoryFood;
    public int numCollected;
    float maxHeight;
    float minHeight;

    // Start is called before the first frame update
    void Start()
    {
        //Set up references based on known object locations
        startPosition = transform.position;
        controller = GameObject.Find("Player").GetComponent<PlayerController>();
        inventory1 = GameObject.Find("Inventory-1");
        inventory2 = GameObject.Find("Inventory-2");
        inventory3 = GameObject.Find("Inventory-3");
        foodName = transform.name;
        wholeInventory = GameObject.Find("InventoryFood");

        //Only certain foods have pictures in the player's inventory
        if(wholeInventory != null)
        {
            // If no InventoryFood object or picture exists, inventoryFood stays null and the food is
            // collected without a picture.
            inventoryFood = FindObject(wholeInventory, foodName + "Inventory");
        }

        //Floating Animation
        maxHeight = transform.position.y + heightDifference;
        minHeight = transform.position.y - heightDifference;

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(!collected)  //The food shouldn't be moving if already collected
        {
            //sway up or down
            if (floatControl)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + floatStep);
            }

            if (!floatControl)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - floatStep);
            }

            //Figure out which direction to swap to
            if (transform.position.y >= maxHeight)
            {
                floatControl = false;
            }

            if (transform.position.y <= minHeight)
            {
                floatControl = true;
            }
        }
    }

    //Only take food if the player is the one holding it and they can hold another food more than previous foods
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            // The maxFood limit is checked before collected, so a full inventory simply leaves the
            // food floating.
            if (controller.numFood < controller.maxFood)
            {
                if (!collected)
                {
                    //Record the food item in multiple ways
                    controller.numFood++;
                    collected = true;
                    // Deactivating stops FixedUpdate and this trigger, so the food cannot be
                    // collected twice.
                    gameObject.SetActive(false);
                    SetPosition(controller.numFood);
                    if (inventoryFood != null)
                        inventoryFood.SetActive(true);
                    numCollected = controller.numFood;
                }
            }
        }
    }

    //If the player has givent the desired food YET, send food back in the property order, to the original spot onscreen, and reset quantity of player food items.
    public void ingredientReset()
    {
        this.gameObject.SetActive(true);
        if (inventoryFood != null)
            inventoryFood.SetActive(false);

        // Moves every item in a later slot down one: removing slot 1 of 3 moves slot 2 to 1 and 3
        // to 2.
        for (int i = numCollected + 1; i <= controller.numFood; i++)
        {
            foreach (Transform trs in GameObject.Find("Food").GetComponentsInChildren<Transform>(true))
            {
                // Every child of Food except the holder must have a FoodCollect, or GetComponent
                // returns null here.
                if (trs.name != "Food")
                {
                    FoodCollect thisFood = trs.GetComponent<FoodCollect>();

                    if (thisFood.collected)
                    {
                        if (thisFood.numCollected == i)
                        {
                            thisFood.SetPosition(i - 1);
                            thisFood.numCollected--;
                        }
                    }
                }

            }
        }
        collected = false;
        numCollected = 0;
        // numFood is reduced even when this food was not collected, so calling it on uncollected
        // food undercounts.
        controller.numFood--;
    }

    //Move the food image only if the inventory field is active
    public void SetPosition(int position)
    {
        // Slots above 3 are ignored, an inactive slot leaves the image where it was, and a food
        // without a picture has none to move.
        if (inventoryFood == null)
            return;
        switch (position)
        {
            case 1:
                if (inventory1.activeInHierarchy)
                {
                    inventoryFood.transform.position = new Vector2(inventory1.transform.position.x, inventory1.transform.position.y);
                }
                break;
            case 2:
                if (inventory2.activeInHierarchy)
                {
                    inventoryFood.transform.position = new Vector2(inventory2.transform.position.x, inventory2.transform.position.y);
                }
                break;
            case 3:
                if (inventory3.activeInHierarchy)
                {
                    inventoryFood.transform.position = new Vector2(inventory3.transform.position.x, inventory3.transform.position.y);
                }
                break;
        }
    }

    //Search through siblings to find specific object by name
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
