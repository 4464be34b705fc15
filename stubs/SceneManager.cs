// Stand-in for Unity's SceneManagement: the host registers how each scene is built, and a load
// takes place at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Scene active;
        static int? pending;

        /// <summary>The host's part: builds scene buildIndex's objects as its scene file would.</summary>
        public static void Register(int buildIndex, Action build) { builders[buildIndex] = build; }

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        public static Scene GetActiveScene() { return active; }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            int index = pending.Value;
            pending = null;
            PlayerLoop.Clear();
            active = new Scene { buildIndex = index };
            builders[index]();
        }
    }
}
