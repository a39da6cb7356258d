using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Player movement and animation; talking blocks all input but animator updates keep running.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float Speed = 2f;
    public float JumpPower = 400f;
    public float MaxPlayerSpeed = 5f;

    public string collectedFood = ""; //Last food item seen by player
    /// <summary>
    /// Starts true so the player is frozen until a cutscene script sets it false.
    /// </summary>
    public bool talking = true; //The player shouldn't be moving most of the time, so the game is initialized like this (first level has introduction, so feasible behavior)

    private Rigidbody2D body;
    private SpriteRenderer spriteRenderer;
    private Animator animator;  //Characters aren't coded as moving pieces of sprite, rather, differing frames of animation
    public bool OnGround;   //For master animator controller

    public int numFood = 0; //Quantity of foods in the player's inventory
    public int maxFood = 3; //How many foods the player can hold at a given time

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>(); //Player is a rigidbody, UnityPhysics
        spriteRenderer = GetComponent<SpriteRenderer>();  //Locates sprite to change as game moves
        animator = GetComponent<Animator>();    //Locates animator to change sprieSheet to suitable pictures as the player moves

    }

    // Update is called once per frame
    void Update()
    {
        //Player can't do things much of the time due to cutscenes
        if (!talking)
        {
            // AddForce in Update is frame-rate dependent; the clamp below caps the result at
            // ±MaxPlayerSpeed.
            body.AddForce(new Vector2(Input.GetAxis("Horizontal") * Speed, 0));  //Velocity depends on how long the key is pressed

            body.velocity = new Vector2(Mathf.Clamp(body.velocity.x, -1 * MaxPlayerSpeed, MaxPlayerSpeed), body.velocity.y); //If too fast, slow the player down again

            //If the player jumps and there's an ok reason, let them do it.
            if (Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.UpArrow))
            {
                // OnGround is set by OnGround's trigger, so a jump pressed off the ground is
                // dropped, not buffered.
                if (OnGround)
                {
                    body.AddForce(new Vector2(0, JumpPower));
                }
            }

            //Sprite flippings
            if (body.velocity.x < -0.05)
            {
                spriteRenderer.flipX = true;
            }

            else if (body.velocity.x > 0.05)
            {
                spriteRenderer.flipX = false;
            }


        }

        //Step by step assignment of variables to change the character's behavior and appearance depending on desired animation.

        animator.SetBool("OnGround", OnGround);
        // Walk animation threshold 0.5 is higher than the flip threshold, so slow drift flips
        // without walking.
        animator.SetBool("MovingHorizontal", Mathf.Abs(body.velocity.x) > 0.5f);
        animator.SetFloat("VerticalVelocity", body.velocity.y);
    }

}
