/*
 * Spins the object each unpaused frame by coeff degrees about its local up axis, or about its
 * local right axis when up is false, so the turn rate depends on the frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float coeff = 1;
    public bool up = true;

    void Update()
    {
        if (Time.timeScale == 0) {
                    return;
                }
        if (up)
        {
            transform.Rotate(Vector3.up * coeff);
        }
        else
        {
            transform.Rotate(Vector3.right * coeff);
        }
    }
}
