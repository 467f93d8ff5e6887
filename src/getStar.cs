/*
 * Star pickup that only removes itself when a Player-tagged collider touches it. The use flag
 * stops a repeat before Destroy completes.
 */
using UnityEngine;

public class getStar : MonoBehaviour {
    bool use;
    public void OnTriggerEnter(Collider other)
    {
        Process(other);
    }
    public void OnTriggerStay(Collider other)
    {
        Process(other);
    }
    private void Process(Collider other)
    {
        if (use)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            use = true;
            Destroy(this.gameObject);
        }
    }
}
