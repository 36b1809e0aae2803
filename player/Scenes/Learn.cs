// Scene Learn: not built yet (the player's scenes are added issue by issue).
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class LearnScene
    {
        public static void Build()
        {
            Debug.Log("[player] this scene holds nothing yet");
        }
        /// <summary>The resources this scene loads.</summary>
        public static void Register()
        {
        }
    }
}
