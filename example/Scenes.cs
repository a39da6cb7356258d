/*
 * Builds every scene's objects in code: Register hands the Host one build method per scene, and
 * Host.Load or a finished async load runs it later. Each object made through Make joins the Host's
 * loaded list as it is created, so creation order is the order in which Find and the Host's frame
 * loop visit objects. Helpers add colliders, numbered speech bubbles, typed text and whole level
 * setups, and they link scripts through their fields, such as the chains of LevelControl.nextLevel
 * and SpeechControl.nextUp. Find tells repeated names apart by the end of the slash-joined parent
 * path.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: creates the objects that the scripts look up, with their components, field
/// values, parents and active states, and registers the four scenes in build order. Bubbles and panels are blank
/// placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The registration order is the build index: MainMenu 0, Main 1, Kitchen 2, Finale 3.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("MainMenu", MainMenuScene);
        Host.AddScene("Main", MainScene);
        Host.AddScene("Kitchen", KitchenScene);
        Host.AddScene("Finale", FinaleScene);
    }

    //A loaded object by name, or by the end of its path where names repeat, such as Rat/Check
    public static GameObject Find(string path, bool activeOnly)
    {
        // Both sides get a leading slash so the match ends at a whole name: "Check" matches
        // "Rat/Check" but not a root named "FoodCheck"; when several match, the first made wins,
        // so "Check" alone finds the StoneGolem's.
        return Host.Objects.FirstOrDefault(o => ("/" + PathOf(o)).EndsWith("/" + path) && (!activeOnly || o.activeInHierarchy));
    }

    static string PathOf(GameObject o)
    {
        return o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;
    }

    static void MainMenuScene()
    {
        var cam = Make("Main Camera").AddComponent<Camera>();
        cam.orthographicSize = 12.3f;
        Make("GrayBack").AddComponent<Image>().color = new Color(0, 0, 0, 0);
        TypedText(Make("Title"), "Welcome to the kitchen");
        TypedText(Make("TitleUnder"), "Press Play to begin");

        var menu = Make("Menu").AddComponent<StartMenu>();
        menu.cam = cam;
        menu.startMenu = Make("Start Menu", menu.transform);
        menu.instructions = Make("Instructions", menu.transform, active: false);
        menu.credits = Make("Credits", menu.transform, active: false);
        menu.pauseCanvas = Make("Pause Canvas", menu.transform, active: false);
        menu.startText = Make("StartText", menu.transform, active: false);
        // Because this text is skippable, SkipText and ContinueText are made too, at the root
        // rather than under StartText.
        TypedText(menu.startText, "The head chef lost his ingredients. Help him cook before dinner!", true);
    }

    static void MainScene()
    {
        var player = Player();
        var platforms = Make("Platforms");
        // A box 2 high with offset y -1 spans y -2 to 0, so a 2-high box centred at y 1, like the
        // Player's, rests on it; Platforms has no body, so these boxes are walls.
        Box(platforms, 70, 2).offset = new Vector2(15, -1);   //x -20 to 50
        Box(platforms, 16, 2).offset = new Vector2(62, -1);   //x 54 to 70, past the pit

        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var follower = camera.AddComponent<CameraFollower>();
        follower.Target = player;
        follower.minValues = new Vector3(-12, 0, 0);
        follower.maxValues = new Vector3(65, 10, 0);

        var killZone = Make("KillZone", y: -15);
        Box(killZone, 30, 2, true);
        killZone.AddComponent<ResetPosition>().respawnPosition = new Vector2(-16, 1);

        var music = Make("Music");
        music.AddComponent<AudioSource>();
        var loop = music.AddComponent<SoundLoop>();
        loop.clips = new[] { new AudioClip("Loop1"), new AudioClip("Loop2"), new AudioClip("Loop3"), new AudioClip("Loop4") };
        loop.clipLength = new[] { 1f, 1f, 0.5f, 0.5f };
        Pause(music);

        var introChef = FallingChef("IntroChef", 3, 8);
        // Half gravity: -9.81 x 0.5 = -4.905 units per second squared.
        introChef.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        introChef.AddComponent<ChefFeet>();
        Make("Parachute", introChef.transform);
        Bubbles(Make("IntroSpeech").transform, 1, 3);

        var food = Make("Food");
        string[] foods = { "Tomato", "Cheese", "Meat", "Noodle" };
        var inventoryFood = Make("InventoryFood");
        // Food i sits at x 5 + 3i, y 1, so Tomato, Cheese, Meat and Noodle land at 5, 8, 11 and
        // 14, each with an inactive matching sprite under InventoryFood.
        for (int i = 0; i < foods.Length; i++)
        {
            var item = Make(foods[i], food.transform, 5 + 3 * i, 1);
            Box(item, 0.6f, 0.6f, true);
            item.AddComponent<FoodCollect>();
            Make(foods[i] + "Inventory", inventoryFood.transform, active: false).AddComponent<SpriteRenderer>();
        }
        var inventory = Make("Inventory", y: 4);
        Make("Inventory-1", inventory.transform, -1.7f);
        Make("Inventory-2", inventory.transform);
        Make("Inventory-3", inventory.transform, 1.7f);
        Make("Blur").AddComponent<Image>().color = new Color(0, 0, 0, 0);

        var chefs = Make("Chef", x: 20, y: 1).transform;
        // Only Level1 starts active; each level's nextLevel points to the next one, and the third
        // keeps its field unset.
        var level1 = Level(chefs, 1, "Tomato", "Cheese");
        var level2 = Level(chefs, 2, "Noodle");
        level1.nextLevel = level2.gameObject;
        level2.nextLevel = Level(chefs, 3, "Meat").gameObject;

        var golem = Make("StoneGolem", x: 26, y: 1);
        golem.AddComponent<SpriteRenderer>();
        FoodCheck(golem, "Meat");
        var rat = Make("Rat", x: 32, y: 0.5f);
        // The rat's Check child finds the rat's body as its attached body, so it raises no trigger
        // against the rat's own box.
        rat.AddComponent<Rigidbody2D>();
        Box(rat, 1, 1);
        FoodCheck(rat, "Noodle");

        var skeleton = Make("Skeleton", x: 40, y: 1);
        skeleton.AddComponent<SpriteRenderer>().flipX = true;
        skeleton.AddComponent<Animator>();
        var ghostTalk = Talk(Make("Ghost", x: 46, y: 1), 1, false);
        // The skeleton's Talk starts on with two bubbles and names the ghost's Talk, which starts
        // off with one bubble, as nextUp.
        Talk(skeleton, 2, true).nextUp = ghostTalk.gameObject;

        Make("AsyncLoad").AddComponent<AsyncLoad>();
    }

    static void KitchenScene()
    {
        TypedText(Make("EndText"), "And so dinner was served.", true);
    }

    static void FinaleScene()
    {
        Player();
        Box(Make("Platforms"), 20, 2).offset = new Vector2(0, -1);
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        Pause(music);

        FallingChef("FinaleChef", 3, 6).AddComponent<Finale>();
        Bubbles(Make("FinalSpeech").transform, 1, 3);
        Bubbles(Make("WinSpeech").transform, 4, 2);
        Bubbles(Make("LoseSpeech").transform, 4, 2);
        Make("Lasagna").AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Make("Sludge").AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Make("QuitText", Make("Quit").transform, active: false);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to it; because a new object sits
    /// at the origin, the world position that the parent setter keeps is overwritten at once.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Each call adds another collider, so one object can carry both a solid box and a trigger, as
    /// FallingChef's do.
    /// </summary>
    static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger = false)
    {
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    //Speech bubbles numbered from first, all off
    static void Bubbles(Transform holder, int first, int count)
    {
        // The numbers start at first, so Bubbles(holder, 4, 2) makes Speech4 and Speech5.
        for (int i = first; i < first + count; i++)
            Make("Speech" + i, holder, active: false);
    }

    static void TypedText(GameObject owner, string text, bool skippable = false)
    {
        owner.AddComponent<TMP_Text>().text = text;
        var typewriter = owner.AddComponent<Typewriter>();
        if (skippable)
        {
            typewriter.skipText = Make("SkipText", active: false);
            typewriter.continueText = Make("ContinueText", active: false);
        }
    }

    static GameObject Player()
    {
        var player = Make("Player", x: 0, y: 1);
        // Drag 1 damps velocity by 1 / (1 + 0.02), about 0.98, in each physics step.
        player.AddComponent<Rigidbody2D>().drag = 1;
        Box(player, 1, 2);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>();
        // Feet sits at the player's bottom edge; it has no body of its own, so the Player's body
        // is its attached one, and it triggers against platforms but not against the player's box.
        var feet = Make("Feet", player.transform, 0, -1);
        Box(feet, 0.8f, 0.3f, true);
        feet.AddComponent<OnGround>();
        return player;
    }

    static void Pause(GameObject music)
    {
        var pause = Make("Pause").AddComponent<PauseMenu>();
        pause.pauseMenu = Make("Pause Menu", pause.transform, active: false);
        pause.source = music;
    }

    //A solid body that lands on Platforms, with a taller trigger that touches them when it does
    static GameObject FallingChef(string name, float x, float y)
    {
        var chef = Make(name, x: x, y: y);
        chef.AddComponent<Rigidbody2D>();
        Box(chef, 1, 2);
        // Resting on a platform top, the solid box is pushed out until it only touches, while the
        // trigger reaches 0.2 below it, an overlap that raises OnTriggerEnter2D.
        Box(chef, 1, 2.4f, true);
        return chef;
    }

    static LevelControl Level(Transform chefs, int level, params string[] requiredFood)
    {
        var chef = Make("Level" + level, chefs, active: level == 1);
        Box(chef, 2, 2, true);
        var control = chef.AddComponent<LevelControl>();
        control.currentLevel = level;
        control.requiredFood = requiredFood;
        // Each level gets an inactive Question under YorN, two Yes bubbles and one No bubble;
        // levels after the first also get two Intro bubbles.
        Make("Question", Make("YorN", chef.transform).transform, active: false);
        Bubbles(Make("Yes", chef.transform).transform, 1, 2);
        Bubbles(Make("No", chef.transform).transform, 1, 1);
        if (level > 1)
            Bubbles(Make("Intro" + level, chef.transform).transform, 1, 2);
        return control;
    }

    static void FoodCheck(GameObject owner, string food)
    {
        var check = Make("Check", owner.transform);
        Box(check, 2, 2, true);
        var foodCheck = check.AddComponent<FoodCheck>();
        foodCheck.foodString = food;
        foodCheck.fallHeight = -20;
        Bubbles(Make("Found", check.transform).transform, 1, 2);
        Bubbles(Make("NotFound", check.transform).transform, 1, 1);
    }

    static SpeechControl Talk(GameObject owner, int bubbles, bool active)
    {
        var talk = Make("Talk", owner.transform, active: active);
        Box(talk, 2, 2, true);
        Bubbles(talk.transform, 1, bubbles);
        return talk.AddComponent<SpeechControl>();
    }
}
