/*
 * Projectile that explodes with a red triangle effect and is destroyed after five seconds or on
 * its first collision; touching the player or the player's head also kills the player.
 */
using UnityEngine;

public class PlasmaRay : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Invoke("Kill", 5.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Subclasses override this to act per tag; every branch here ends in Kill.
    /// </summary>
    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Planet"))
        {
            Kill();
        }
        else if(collision.HasTag(Tag.PLAYER,Tag.PLAYER_HEAD)){
            Utils.PlayerScript.KillP();
            Kill();
        }
        else
        {
            Kill();
        }
    }

    public void Kill()
    {
        VisualUtils.CreateExplosion("ExplosionTrianguloRojo", transform.position);
        Destroy(gameObject);
    }

}
