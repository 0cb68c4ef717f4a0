using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// Creates objects from Resources prefabs. Instances keep Unity's "(Clone)" suffix, and under a
    /// parent they keep the prefab's local layout.
    /// </summary>
    public class CreatUI
    {
        private static CreatUI instance;

        public static CreatUI getInstance()
        {
            if (instance == null)
            {
                instance = new CreatUI();
            }
            return instance;
        }

        public GameObject creatObj(string path, Transform parent)
        {
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path));
            obj.transform.SetParent(parent, false);
            return obj;
        }

        /// <summary>
        /// parentPath is a hierarchy path such as "UI Root/Camera".
        /// </summary>
        public GameObject creatPanel(string path, string parentPath)
        {
            return creatObj(path, GameObject.Find(parentPath).transform);
        }

        public GameObject creatScene(string path)
        {
            return Object.Instantiate(Resources.Load<GameObject>(path));
        }
    }
}
