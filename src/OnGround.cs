using UnityEngine;

public class OnGround : MonoBehaviour
{
    /// <summary>
    /// Child trigger that tells the player whether it is touching Platforms.
    /// </summary>
    PlayerController parent;    //Object this childcollider is holding for

    // Start is called before the first frame update
    void Start()
    {
        parent = transform.parent.GetComponent<PlayerController>(); //Get parent only needed once, instead of referencing it in the main update loop
    }

    //If player collides with platforms, the player along with the foodStuff should be able to move (as opposed to mid-air, or not needing to move)
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Platforms")
        {
            parent.OnGround = true;
        }
    }

    //Also need to know when the player is not on the ground, anywhere else in the game
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Platforms")
        {
            // Leaving any one Platforms collider clears the flag, even while another one is still
            // touched.
            parent.OnGround = false;
        }
    }
}
