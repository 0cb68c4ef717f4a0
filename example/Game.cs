// The example's gameplay scenes and prefabs.
using Assets.scripts.mediators;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        private static void registerGame()
        {
        }
    }
}
