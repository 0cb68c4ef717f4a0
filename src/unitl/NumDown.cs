/*
 * Scrolls the object along local y at 0.2 units per second, scaled by frame time; the public
 * isDown sets the direction, and wrapping keeps y within a 12-unit band around zero.
 */
using UnityEngine;

namespace Assets.scripts.unitl
{
    class NumDown : MonoBehaviour
    {
        private int index = 0;
        private float speed = 0.2f;
        public bool isDown = true;
        // Start is called before the first frame update
        void Start()
        {

        }

    private void Update()
    {
            if (isDown)
            {
                transform.localPosition -= new Vector3(0, speed*Time.deltaTime, 0);
                if (transform.localPosition.y <= -6)
                {
                    // Jumping a full band height wraps the object to the other end, e.g. y=-6.01
                    // becomes 5.99.
                    transform.localPosition += new Vector3(0, 12, 0);
                }
            }
            else
            {
                transform.localPosition += new Vector3(0, speed * Time.deltaTime, 0);
                if (transform.localPosition.y >= 6)
                {
                    transform.localPosition -= new Vector3(0, 12, 0);
                }
            }
        }
    }
}
