// Scene Playground: not built yet (the player's scenes are added issue by issue).
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class PlaygroundScene
    {
        public static void Build()
        {
            Debug.Log("[player] this scene holds nothing yet");
        }
    }
}
