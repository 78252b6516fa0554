/*
 * Orbits the camera around target by facing it and sliding sideways by RotateSpeed units per
 * second.
 */
using UnityEngine;

public class SelectionCamera : MonoBehaviour
{
    public Transform target;
    public float RotateSpeed;
    void FixedUpdate() {
        transform.LookAt(target);
        transform.Translate(Vector3.right * Time.deltaTime * RotateSpeed);
    }
}
