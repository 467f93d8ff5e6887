/*
 * Triggers a player death once: the first Player-tagged collider entering or staying in this
 * trigger calls MovementControl.Die with this obstacle, and the use flag blocks every later call.
 */
using UnityEngine;

public class obsCollision : MonoBehaviour
{
    bool use = false;

    public void OnTriggerEnter(Collider other)
    {
        Process(other);
    }
    public void OnTriggerStay(Collider other)
    {
        Process(other);
    }

    void Process(Collider other)
    {
        if (use)
            return;
        if (other.CompareTag("Player"))
        {
            use = true;
            MovementControl.Instance.Die(this.gameObject);
        }
    }
}
