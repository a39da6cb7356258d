/*
 * Runs the Typewriter on scenes built inside the test, each holding one object with a TMP_Text and
 * a Typewriter, and checks typing, skipping and the scene change.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class TypewriterTests : SceneTest
{
    static void Typed(string name, string text)
    {
        var typed = new GameObject(name);
        typed.AddComponent<TMP_Text>().text = text;
        typed.AddComponent<Typewriter>();
    }

    [Fact]
    public void TypesACharacterAtATime_SpaceShowsAll_NextSpaceLoadsMain_TitleNeverChangesScene()
    {
        Host.AddScene("Titles", () => Typed("Title", "Hi"));
        Host.AddScene("Story", () => Typed("Story", "Once upon a time"));
        Host.AddScene("Main", () => new GameObject("Loaded"));
        Host.Load("Titles");
        Host.Frames(20);
        Press(KeyCode.Space);
        // On Titles, neither press changes the text or loads Main.
        Press(KeyCode.Space);
        Assert.Equal("Hi", Get<TMP_Text>("Title").text);
        Assert.Null(Get("Loaded"));

        Host.Load("Story");
        Host.Frame();
        Assert.Equal("O", Get<TMP_Text>("Story").text);
        Host.Frames(5);
        Assert.Equal("On", Get<TMP_Text>("Story").text);

        // The first Space shows the whole text, and the second loads Main, which is present after
        // that press's frame.
        Press(KeyCode.Space);
        Host.Frames(5);
        Assert.Equal("Once upon a time", Get<TMP_Text>("Story").text);
        Assert.Null(Get("Loaded"));

        Press(KeyCode.Space);
        Assert.NotNull(Get("Loaded"));
    }
}
