/*
 * Reports landings and ride pickups to MovementControl.Instance. Touching Ground or Obstacle calls
 * OnGround and sets the Animator's Ride to -1. Entering a Bonus trigger passes its setRide index
 * to SetRide.
 */
using UnityEngine;

public class PlayerMovment : MonoBehaviour
{
    Rigidbody rg;

    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        rg = GetComponent<Rigidbody>();
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Obstacle"))
        {
            MovementControl.Instance.OnGround();
            anim.SetInteger("Ride", -1);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bonus"))
        {
            setRide ride = other.GetComponent<setRide>();
            // Destroy takes effect at the end of the frame, so ride is still readable on the next
            // line.
            Destroy(other.gameObject);
            MovementControl.Instance.SetRide(ride.IndexOfRide);
        }
    }
}
