/*
 * Bobs the object along local y by counting physics steps: it moves 0.01 units for 50 steps, 0.5
 * units in all, up first, then the same distance down.
 */
using UnityEngine;

namespace Assets.scripts.unitl
{
    class MoveUpDown : MonoBehaviour
    {
        private int index = 0;
        private float speed = 0.01f;
        private bool isUp = true;
        // Start is called before the first frame update
        void Start()
        {

        }
        void FixedUpdate()
        {
            if (isUp)
            {
                // index counts steps in the current direction and resets to 0 at each reversal, so
                // the travel each way stays fixed.
                index++;
                transform.localPosition += new Vector3(0, speed, 0);
                if (index >= 50)
                {
                    index = 0;
                    isUp = false;
                }
            }
            else
            {
                index++;
                transform.localPosition -= new Vector3(0, speed, 0);
                if (index >= 50)
                {
                    index = 0;
                    isUp = true;
                }
            }

        }
    }
}
