/*
 * Plays each game feature from start to end. A test loads a registered scene, drives it with the
 * SceneTest helpers that give input and step frames, and then asserts on the objects' state.
 * Ground positions are the x values passed to Teleport. The expected numbers depend on exact frame
 * counts, so a change to a speed, timer or speech count in the game moves them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the scenes as the example builds them.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartMenu_PanelsOpenAndClose_PlayZoomsAndDarkensThenTellsTheStory_QuitQuits()
    {
        Load("MainMenu");
        Host.Frame();
        var menu = Get("Menu");
        // Both panels go through the same open-and-Back cycle, so each must hide the start menu
        // and Back must bring it back.
        foreach (var panel in new[] { "Instructions", "Credits" })
        {
            menu.SendMessage(panel);
            Assert.True(Shown(panel));
            Assert.False(Shown("Start Menu"));
            menu.SendMessage("Back");
            Assert.False(Shown(panel));
            Assert.True(Shown("Start Menu"));
        }

        menu.SendMessage("Play");
        Assert.False(Shown("Start Menu"));
        Assert.True(Shown("Pause Canvas"));
        // Ten frames into Play the camera is still zooming at size 11.3, with the story text
        // hidden. Twelve frames later it is at 10.3, the gray backdrop alpha is 200/255 (about
        // 0.78) and the text shows.
        Host.Frames(10);
        Assert.Equal(11.3, Get<Camera>("Main Camera").orthographicSize, 2);
        Assert.False(Shown("StartText"));
        Host.Frames(12);
        Assert.Equal(10.3, Get<Camera>("Main Camera").orthographicSize, 2);
        Assert.Equal(200 / 255.0, Get<Image>("GrayBack").color.a, 2);
        Assert.True(Shown("StartText"));

        menu.SendMessage("Quit");
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void Player_IsFrozenWhileTalking_WalksAndFlips_JumpsOnlyFromTheGround()
    {
        Load("Main");
        // The intro has not been clicked through, so the player is still talking and fifty frames
        // of holding right must leave it at x 0.
        Hold(1, 50);
        Assert.Equal(0, Get("Player").transform.position.x, 3);

        Host.Frames(50);
        // With the fifty frames before it, this matches StartMain: 100 frames and three clicks.
        Click(3);
        var body = Get<Rigidbody2D>("Player");
        Hold(-1, 30);
        Assert.True(Get("Player").transform.position.x < -0.1f);
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Hold(1, 60);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
        // Hold resets the axis to 0 without running a frame, so the animator still holds the value
        // from the last frame of walking right.
        Assert.True((bool)Get<Animator>("Player").parameters["MovingHorizontal"]);

        // The stub maps the Jump button to Space, so this press is the jump.
        Press(KeyCode.Space);
        Host.Frames(10);
        Assert.True(Get("Player").transform.position.y > 1.5f);
        Assert.False(Player.OnGround);
        var rising = body.velocity.y;
        Press(KeyCode.UpArrow);
        Assert.True(body.velocity.y < rising);
        Host.Frames(100);
        Assert.True(Player.OnGround);
        // After landing, the player rests at y 1, the height that Teleport uses.
        Assert.Equal(1, Get("Player").transform.position.y, 2);
    }

    [Fact]
    public void Camera_FollowsThePlayerWithinItsBounds()
    {
        StartMain();
        Teleport(10);
        Assert.Equal(10, Get("Main Camera").transform.position.x, 2);
        Get("Player").transform.position = new Vector3(100, 30, 0);
        Host.Frame();
        // Outside its bounds the camera clamps. The player at (100, 30) puts it at x 65, y 10, and
        // the player at (-30, -5) puts it at x -12, y 0. Its z stays -10.
        Assert.Equal(new Vector3(65, 10, -10), Get("Main Camera").transform.position);
        Get("Player").transform.position = new Vector3(-30, -5, 0);
        Host.Frame();
        Assert.Equal(new Vector3(-12, 0, -10), Get("Main Camera").transform.position);
    }

    [Fact]
    public void KillZone_WalkingIntoThePitRespawnsThePlayer()
    {
        StartMain();
        // From x 49, walking right for sixty frames and then waiting 150 more must end at the
        // respawn point (-16, 1).
        Teleport(49);
        Hold(1, 60);
        Host.Frames(150);
        Assert.Equal(-16, Get("Player").transform.position.x, 2);
        Assert.Equal(1, Get("Player").transform.position.y, 2);
    }

    [Fact]
    public void IntroChef_ParachutesDown_ItsBubblesClickThrough_ThenFreesThePlayer()
    {
        Load("Main");
        Host.Frames(100);
        Assert.Equal(1, Get("IntroChef").transform.position.y, 2);
        Assert.False(Shown("Parachute"));
        Assert.True(Shown("IntroSpeech/Speech1"));
        // Two clicks pass Speech1 and Speech2, and the player stays frozen until the third click
        // closes Speech3.
        Click(2);
        Assert.False(Shown("IntroSpeech/Speech2"));
        Assert.True(Shown("IntroSpeech/Speech3"));
        Assert.True(Player.talking);
        Click();
        Assert.False(Shown("IntroSpeech/Speech3"));
        Assert.False(Player.talking);
    }

    [Fact]
    public void Food_WalkingCollectsIntoSlotsOneToThree_AFullInventoryLeavesFoodFloating()
    {
        StartMain();
        // Walking right for 420 frames passes the foods at x 5, 8, 11 and 14. The first three fill
        // the three slots, which leaves Noodle where it is.
        Hold(1, 420);
        Assert.True(Get("Player").transform.position.x > 14.5f);
        var slots = new[] { "Inventory-1", "Inventory-2", "Inventory-3" };
        var foods = new[] { "Tomato", "Cheese", "Meat" };
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Shown(foods[i]));
            Assert.Equal(i + 1, Get<FoodCollect>(foods[i]).numCollected);
            Assert.True(Shown(foods[i] + "Inventory"));
            Assert.Equal(Get(slots[i]).transform.position, Get(foods[i] + "Inventory").transform.position);
        }
        Assert.True(Shown("Noodle"));
        Assert.False(Get<FoodCollect>("Noodle").collected);
        Assert.Equal(3, Player.numFood);
    }

    [Theory]
    [InlineData("StoneGolem", "Meat", 26)]
    [InlineData("Rat", "Noodle", 32)]
    public void FoodCheck_FirstTouchSilent_ThenNotFound_WithTheFoodFound_FadesAndFallsAway(string owner, string food, float x)
    {
        StartMain();
        // The first touch of the owner's trigger is expected to be silent. Stepping four units
        // away and back then shows the not-found bubble.
        Teleport(x);
        Assert.False(Player.talking);
        Assert.False(Shown(owner + "/Check/NotFound/Speech1"));
        Teleport(x - 4);
        Teleport(x);
        Assert.True(Shown(owner + "/Check/NotFound/Speech1"));
        Assert.True(Player.talking);
        Click();
        Assert.False(Player.talking);

        // The foods lie three units apart starting at x 5, so Meat (index 2) is at 11 and Noodle
        // (index 3) is at 14.
        Teleport(5 + 3 * Array.IndexOf(new[] { "Tomato", "Cheese", "Meat", "Noodle" }, food));
        Teleport(x);
        Assert.True(Shown(owner + "/Check/Found/Speech1"));
        Click(3);
        Assert.True(Shown(food));
        Assert.Equal(0, Player.numFood);
        // After seventy frames the screen is fully blurred and the player is held. After 250 more
        // the owner is gone, the blur is below 0.1 and the player is free.
        Host.Frames(70);
        Assert.True(Get<Image>("Blur").color.a >= 1);
        Assert.True(Player.talking);
        Host.Frames(250);
        Assert.False(Shown(owner));
        Assert.False(Player.talking);
        Assert.True(Get<Image>("Blur").color.a < 0.1f);
    }

    [Fact]
    public void Chefs_NoPlaysTheNoBubble_YesWithTheFoodsPasses_NextIntroPlays_YesWithoutThemFails()
    {
        StartMain();
        Teleport(5);
        Teleport(8);
        Teleport(20);
        Assert.True(Shown("Level1/YorN/Question"));
        Press(KeyCode.N);
        Host.Frame();
        Assert.True(Shown("Level1/No/Speech1"));
        Click();
        Assert.False(Player.talking);

        // Leaving the chef's trigger at 16 resets its bubble counter to 0, so coming back asks the
        // question again.
        Teleport(16);
        Assert.Equal(0, Get<LevelControl>("Level1").stopBubble);
        Teleport(20);
        Press(KeyCode.Y);
        Host.Frame();
        Assert.True(Shown("Level1/Yes/Speech1"));
        Click(2);
        Host.Frames(30);
        // A pass hides the first chef, returns the foods to the world, empties the inventory and
        // lowers the limit from 3 to 2, which hides the third slot.
        Assert.False(Shown("Level1"));
        Assert.True(Get<LevelControl>("Level1").levelPassed);
        Assert.True(Shown("Tomato"));
        Assert.Equal(0, Player.numFood);
        Assert.Equal(2, Player.maxFood);
        Assert.False(Shown("Inventory-3"));
        Assert.True(Shown("Level2/Intro2/Speech1"));
        Click(2);
        Assert.False(Player.talking);

        // The second chef gets no food and fails, yet the limit still drops to 1 and the third
        // intro plays.
        Teleport(16);
        Teleport(20);
        Press(KeyCode.Y);
        Host.Frame();
        Click(2);
        Host.Frames(30);
        Assert.False(Get<LevelControl>("Level2").levelPassed);
        Assert.Equal(1, Player.maxFood);
        Assert.True(Shown("Level3/Intro3/Speech1"));
    }

    [Fact]
    public void Skeleton_CollapsesThenTalks_AndTheGhostTalksNext()
    {
        StartMain();
        Teleport(40);
        // Reaching the skeleton starts its collapse and freezes the player, but its talk bubble
        // waits for a click and 100 frames.
        Assert.True((bool)Get<Animator>("Skeleton").parameters["Collapse"]);
        Assert.True(Player.talking);
        Assert.False(Shown("Skeleton/Talk/Speech1"));
        Click();
        Host.Frames(100);
        Assert.True(Shown("Skeleton/Talk/Speech1"));
        Assert.False(Get<SpriteRenderer>("Skeleton").flipX);
        Click(2);
        Assert.False(Player.talking);
        Assert.False(Shown("Skeleton/Talk"));
        Assert.True(Shown("Ghost/Talk"));
        Teleport(46);
        Assert.True(Shown("Ghost/Talk/Speech1"));
    }

    [Fact]
    public void Pause_EscapeStopsTimeAndLowersTheMusic_EscapeResumes_MenuGoesBackToTheMainMenu()
    {
        StartMain();
        Press(KeyCode.Escape);
        // Escape stops time, shows the pause menu and drops the music to a quarter volume, so
        // holding right moves nothing.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Pause Menu"));
        Assert.Equal(0.25f, Get<AudioSource>("Music").volume);
        Hold(1, 30);
        Assert.Equal(0, Get("Player").transform.position.x, 3);

        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause Menu"));
        Assert.Equal(1, Get<AudioSource>("Music").volume);

        // Pausing again and choosing Menu must leave time running and the pause flag cleared once
        // the main menu loads at the end of the next frame.
        Press(KeyCode.Escape);
        Get("Pause").SendMessage("Menu");
        Host.Frame();
        Assert.NotNull(Get("Menu"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.GameIsPaused);
    }

    [Fact]
    public void Music_CyclesFourClips_TheLastTwoAtPitchOneAndAHalf()
    {
        Load("Main");
        var music = Get<AudioSource>("Music");
        // Each tuple is a clip, its pitch and the frames stepped before the next check. The pitch
        // 1.5 clips get half the frames, and the last entry checks the wrap back to Loop1.
        var expected = new[] { ("Loop1", 1f, 50), ("Loop2", 1f, 50), ("Loop3", 1.5f, 25), ("Loop4", 1.5f, 25), ("Loop1", 1f, 1) };
        Host.Frame();
        foreach (var (clip, pitch, frames) in expected)
        {
            Assert.Equal(clip, music.clip.name);
            Assert.Equal(pitch, music.pitch);
            Assert.True(music.isPlaying);
            Host.Frames(frames);
        }
    }

    [Fact]
    public void AsyncLoad_HoldsBothScenesAtNinety_UntilAFlagActivatesOne()
    {
        Load("Main");
        var log = new StringWriter();
        var console = Console.Out;
        // The stub's Debug.Log writes to the console, so its lines are captured here. The finally
        // block restores the console even if an assertion fails.
        Console.SetOut(log);
        try
        {
            Host.Frames(2);
            // The flag is set before the third frame, and both scenes' objects exist after that
            // frame.
            Get<AsyncLoad>("AsyncLoad").activateKitchen = true;
            Host.Frame();
            Assert.NotNull(Get("EndText"));
            Assert.NotNull(Get("Player"));
            Host.Frame();
        }
        finally
        {
            Console.SetOut(console);
        }
        //Two lines a frame while both are held, then one
        Assert.Equal(string.Concat(Enumerable.Repeat("90" + Environment.NewLine, 7)), log.ToString());
        // The other held load is never activated, so its chef never appears.
        Assert.Null(Get("FinaleChef"));
    }

    [Theory]
    [InlineData(1, "WinSpeech", "Lasagna", "Sludge")]
    [InlineData(0, "LoseSpeech", "Sludge", "Lasagna")]
    public void Finale_ChefLandsAndTalks_TheEndingFollowsTheScore_SpaceQuits(int score, string speech, string dish, string otherDish)
    {
        // The score is stored before the finale loads, and the finale reads it to choose the win
        // or lose branch.
        PlayerPrefs.SetInt("score", score);
        Load("Finale");
        Host.Frames(100);
        Assert.True(Shown("FinalSpeech/Speech1"));
        Click(2);
        Assert.True(Shown("FinalSpeech/Speech3"));
        Click();
        Assert.True(Shown(speech + "/Speech4"));
        Click(2);
        Host.Frames(100);
        Assert.True(Get<SpriteRenderer>(dish).color.a > 1);
        Assert.Equal(0, Get<SpriteRenderer>(otherDish).color.a);
        Assert.False(Shown("QuitText"));
        // Space before the quit text appears must not quit. After 200 more frames the text shows
        // and Space quits.
        Press(KeyCode.Space);
        Assert.False(Host.QuitCalled);
        Host.Frames(200);
        Assert.True(Shown("QuitText"));
        Press(KeyCode.Space);
        Assert.True(Host.QuitCalled);
    }
}
