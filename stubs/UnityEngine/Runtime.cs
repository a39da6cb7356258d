// A stand-in for the Unity engine (see README.md): time, input, logging, quitting, prefs, yields and scene loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Escape, Y, N, UpArrow }

    //Set by the host: a key or the mouse is down for one frame, the horizontal axis is held
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouse;
        internal static float horizontal;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && keys.Contains(KeyCode.Space);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        internal static bool quit;

        public static void Quit() => quit = true;
    }

    //In memory, for the run
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    //Held at 0.9 until allowSceneActivation; the scene's objects join at the end of that frame
    public class AsyncOperation
    {
        internal readonly int sceneBuildIndex;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; } = 0.9f;

        internal AsyncOperation(int sceneBuildIndex)
        {
            this.sceneBuildIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive }

    public static class SceneManager
    {
        //Happens at the end of the frame
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var operation = new AsyncOperation(sceneBuildIndex);
            Host.asyncLoads.Add(operation);
            return operation;
        }
    }
}
