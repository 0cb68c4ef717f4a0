/*
 * Wraps Unity's Object.Destroy in a static call taking a GameObject.
 */
using UnityEngine;

namespace Assets.scripts.util
{
    public class DestroyObject
    {
        public static void Destroy(GameObject obj)
        {
            Object.Destroy(obj);
        }
    }
}
