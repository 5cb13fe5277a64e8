/*
 * Base for reusable objects: Use marks the object as in use and turns on every renderer below it,
 * and Kill hides those renderers and clears the flag, leaving the object alive for reuse.
 */
using UnityEngine;

public class DynamicReusable : MonoBehaviour {

    public bool isInUse;

    void Start()
    {
    }

    public virtual void Use()
    {
        isInUse = true;
        Renderer[] rs = transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            r.enabled = true;
        }
    }

    protected virtual void Kill()
    {
        Renderer[] rs = transform.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rs){
            r.enabled = false;
        }
        isInUse = false;
    }
}
