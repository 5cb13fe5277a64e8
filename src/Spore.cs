/*
 * Plasma ray variant that spawns an EnemyPlant where it hits a planet and sends Kill to a player
 * it hits.
 */
using UnityEngine;

public class Spore : PlasmaRay {

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Planet"))
        {
            Kill();
            GameObject.Instantiate(Resources.Load("EnemyPlant"), transform.position, transform.rotation);
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            // SendMessage requires a receiver, so a Player-tagged object without Kill logs an
            // error.
            collision.gameObject.SendMessage("Kill");
            Kill();
        }
        else
        {
            Kill();
        }
    }
}
