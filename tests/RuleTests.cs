/*
 * Checks the rules the feature tests rest on: inventory slots shifting after a give, a food with
 * no inventory picture, the final score across three chefs, and clicks ignored while paused.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    //At the chef: out of its trigger, collect the foods, back in, answer yes, click through, then the next intro
    static void GiveToChef(params float[] foodsAt)
    {
        Teleport(16);
        foreach (var x in foodsAt)
            Teleport(x);
        Teleport(20);
        Press(KeyCode.Y);
        Host.Frame();
        Click(2);
        Host.Frames(30);
        Click(2);
    }

    [Fact]
    public void GivingAwayTheFoodInSlotOneOfThree_MovesSlotsTwoAndThreeDown()
    {
        StartMain();
        // Meat at 11 is taken first, into slot one, and then Tomato at 5 and Cheese at 8.
        Teleport(11);
        Teleport(5);
        Teleport(8);
        Assert.Equal(1, Get<FoodCollect>("Meat").numCollected);
        Teleport(26);
        // Giving Meat to the golem at 26 moves Tomato from order 2 to 1 and Cheese from 3 to 2,
        // onto the lower slot positions.
        Click(3);
        Assert.Equal(2, Player.numFood);
        Assert.Equal(1, Get<FoodCollect>("Tomato").numCollected);
        Assert.Equal(Get("Inventory-1").transform.position, Get("TomatoInventory").transform.position);
        Assert.Equal(2, Get<FoodCollect>("Cheese").numCollected);
        Assert.Equal(Get("Inventory-2").transform.position, Get("CheeseInventory").transform.position);
    }

    [Fact]
    public void AFoodWithoutAnInventoryPicture_IsCollectedIntoItsSlot_AndGivenAwayWithTheOthers()
    {
        StartMain();
        // An Apple is built here at x -5 with a trigger collider and no AppleInventory object, and
        // it is taken as the third food.
        var apple = new GameObject("Apple");
        apple.transform.parent = Get("Food").transform;
        apple.transform.position = new Vector3(-5, 1, 0);
        apple.AddComponent<BoxCollider2D>().isTrigger = true;
        var food = apple.AddComponent<FoodCollect>();
        Teleport(5);
        Teleport(8);
        Teleport(-5);
        Assert.Equal(3, food.numCollected);
        Assert.Equal(3, Player.numFood);

        GiveToChef();
        Assert.True(Get<LevelControl>("Level1").levelPassed);
        Assert.True(apple.activeSelf);
        Assert.False(food.collected);
        Assert.Equal(0, Player.numFood);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void TheScoreIsOneOnlyWhenAllThreeChefsPassed_AndTheFinaleReadsIt(bool noodleToSecondChef, int score)
    {
        StartMain();
        GiveToChef(5, 8);
        // Chef one gets Tomato and Cheese, chef two gets Noodle at 14 or nothing, and chef three
        // gets Meat at 11. Only giving Noodle passes all three and scores 1.
        GiveToChef(noodleToSecondChef ? new float[] { 14 } : new float[0]);
        GiveToChef(11);
        Assert.Equal(score, PlayerPrefs.GetInt("score"));
        Assert.NotNull(Get("EndText"));

        // Two Space presses, five frames apart, lead to the finale, whose chef must read the same
        // score.
        Press(KeyCode.Space);
        Host.Frames(5);
        Press(KeyCode.Space);
        Host.Frame();
        Assert.Equal(score, Get<Finale>("FinaleChef").wonGame);
    }

    [Fact]
    public void ClicksDoNotAdvanceSpeechWhileThePauseMenuIsOpen()
    {
        Load("Main");
        Host.Frames(100);
        Press(KeyCode.Escape);
        Click();
        Assert.True(Shown("IntroSpeech/Speech1"));
        Press(KeyCode.Escape);
        Click();
        Assert.True(Shown("IntroSpeech/Speech2"));
    }
}
