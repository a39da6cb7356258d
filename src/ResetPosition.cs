using UnityEngine;

/// <summary>
/// Kill zone that follows the player's x and sends them to respawnPosition on contact.
/// </summary>
public class ResetPosition : MonoBehaviour
{
    private GameObject target;  //Set target (Player)
    private Rigidbody2D body;
    private PlayerController player;
    public Vector2 lastPosition;    //Record the last safe position the player is at
    public Vector2 respawnPosition; //Record the respawn position (in the little alcove outside the main map)

    // Start is called before the first frame update
    void Start()
    {
        //Set up variables when the game opens
        target = GameObject.Find("Player");
        body = target.GetComponent<Rigidbody2D>();
        player = target.GetComponent<PlayerController>();
    }

    void LateUpdate()
    {
        //Ignore x-pos
        transform.position = new Vector3(target.transform.position.x, transform.position.y, transform.position.z);

        //Record when the player can move somewhere let them die while on the ground. (Xpos tends to be weird here, y-value is desired)
        if (player.OnGround)
        {
            // lastPosition is only recorded; nothing here reads it.
            lastPosition = new Vector2(target.transform.position.x, target.transform.position.y);
        }

    }

    //When the player dies
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            //Respawn is outside of the main map, so the player can't regain access to their inventory (and foods disappear per other scripts, efficiency)
            target.transform.position = new Vector3(respawnPosition.x, respawnPosition.y, target.transform.position.z);
            // Clearing velocity stops the fall speed from carrying over past the teleport.
            body.velocity = new Vector2(0, 0);
        }
    }
}
