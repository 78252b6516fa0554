/*
 * Spins four wheels each physics step while the vehicle moves. Once a Player or traffic trigger is
 * entered, it stops the wheels and pauses spline movement, and nothing here resumes them.
 */
using UnityEngine;

[RequireComponent(typeof(SWS.splineMove))]
public class TireRotation : MonoBehaviour
{
    public Transform[] wheels;
    public bool Obstacle;

    SWS.splineMove SM;
    // Start is called before the first frame update
    void Start()
    {
        SM = this.gameObject.GetComponent<SWS.splineMove>();
    }

    void FixedUpdate()
    {
        if (!Obstacle)
        {
            // Each wheel turns 100 degrees about its local x axis per fixed step, so wheels needs
            // at least four entries.
            wheels[0].Rotate(100f, 0, 0);
            wheels[1].Rotate(100f, 0, 0);
            wheels[2].Rotate(100f, 0, 0);
            wheels[3].Rotate(100f, 0, 0);
        }
            

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("traffic"))
        {
            if (!Obstacle)
            {
                Obstacle = true;
                SM.Pause(0);
                Debug.Log("Player Vehicle Entered");
            }
        }
           
    }
}
