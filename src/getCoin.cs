/*
 * Coin pickup. The first Player-tagged contact spawns a coin particle, adds a coin through
 * MovementControl.Instance and destroys the coin.
 */
using UnityEngine;
public class getCoin : MonoBehaviour {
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
        // Destroy is deferred to the end of the frame. This flag stops an OnTriggerStay in the
        // same frame from adding a second coin.
        if (use)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            MovementControl.Instance.CreateParticleCoin(this.gameObject.transform.position);
            MovementControl.Instance.AddCoin();
            use = true;
            Destroy(this.gameObject);
        }
    }
}
