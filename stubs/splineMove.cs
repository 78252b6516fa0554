// Stand-in for the asset store's waypoint mover: it has no path, and moves its object along
// its facing at speed units a second each frame until paused.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool moveToPath;
        public bool onStart;
        public float speed;
        bool paused;

        public void ChangeSpeed(float value) => speed = value;

        /// <summary>
        /// Stops the movement; the scripts only pass 0, which pauses until resumed.
        /// </summary>
        public void Pause(float seconds) => paused = true;

        void Update()
        {
            if (!paused)
            {
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }
        }
    }
}
