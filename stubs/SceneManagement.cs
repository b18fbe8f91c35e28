// The Unity stand-in's scene list and UI text; UnityEngine.cs holds the rest.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        // The build settings: each scene's name and what makes its objects.
        public static List<(string name, Action make)> scenes = new();
        internal static int active;
        internal static int? pending; // loaded at the start of the next frame

        public static Scene GetActiveScene() => new Scene(active);
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;
        public string text { get => shown; set => Console.WriteLine($"{name}: {shown = value}"); }
    }
}
