using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as the example builds it, gives input and runs frames as a player would, and reads the objects.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        PauseMenu.GameIsPaused = false;
    }

    protected static void Load(string scene)
    {
        Scenes.Register();
        Host.Load(scene);
    }

    //Main once the intro chef has landed and its three bubbles are clicked through
    protected static void StartMain()
    {
        Load("Main");
        Host.Frames(100);
        Click(3);
    }

    //A loaded object by name, or by the end of its path such as Level2/Intro2/Speech1, inactive ones too
    protected static GameObject Get(string path)
    {
        return Scenes.Find(path, false);
    }

    protected static T Get<T>(string path)
    {
        return Get(path).GetComponent<T>();
    }

    protected static bool Shown(string path)
    {
        return Get(path).activeInHierarchy;
    }

    protected static PlayerController Player => Get<PlayerController>("Player");

    protected static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
    }

    protected static void Click(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Host.Click();
            Host.Frame();
        }
    }

    protected static void Hold(float axis, int frames)
    {
        Host.Horizontal = axis;
        Host.Frames(frames);
        Host.Horizontal = 0;
    }

    //Puts the player down on the ground at x, for two frames
    protected static void Teleport(float x)
    {
        Get("Player").transform.position = new Vector3(x, 1, 0);
        Host.Frames(2);
    }
}
