/*
 * Calls MovementControl.Instance.OnGround whenever this object collides with an object tagged
 * Ground or Obstacle.
 */
using UnityEngine;

public class CollisionControl : MonoBehaviour
{
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Obstacle")
        {
            MovementControl.Instance.OnGround();
        }
    }
}
