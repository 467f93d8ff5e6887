/*
 * When this object is destroyed, its parent is destroyed too; root objects skip this.
 */
using UnityEngine;

public class DestroyParentOnDestroy : MonoBehaviour
{
    public void OnDestroy()
    {
        if (transform.parent != null)
            Destroy(transform.parent.gameObject);
    }
}
