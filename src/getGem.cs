/*
 * Collectible gem. The first trigger contact from a Player-tagged collider spawns a gem particle
 * at the gem's position, adds a gem through MovementControl.Instance and destroys the gem.
 */
using UnityEngine;

public class getGem : MonoBehaviour {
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
        // Destroy only takes effect at the end of the frame. Without this flag, a trigger stay in
        // the same frame could count the gem twice.
        if (use)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            MovementControl.Instance.CreateParticleGem(this.gameObject.transform.position);
            MovementControl.Instance.AddGem();
            use = true;
            Destroy(this.gameObject);
        }
    }
}
