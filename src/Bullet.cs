/*
 * Projectile that homes in on the player's planet position, captured at Start, and explodes within
 * one unit of it. Hitting a planet instead runs a coroutine that flashes the camera's Filter
 * child, knocks the player away if it stands on the targeted planet, tells the planet to Kill
 * itself, destroys the planet, flashes again and finally destroys the bullet.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {

    private Vector3 target;

    void Start()
    {
        // The target is fixed at spawn, and .Value throws if the player has no planet at that
        // moment.
        target = Utils.PlayerScript.GetPlanet().Value;
    }

    void Update()
    {
        // Lerps by a fraction of the remaining gap, so the bullet slows as it nears: at 60 fps it
        // covers 2.5% of the distance per frame.
        transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 1.5f);
        if (Vector3.Distance(transform.position, target) < 1.0f)
        {
            Kill();
        }
    }

    private void Kill()
    {
        Instantiate(Resources.Load("BigExplosion"), transform.position, transform.rotation);
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag(Tag.PLANET))
        {
            StartCoroutine(DestroyCoroutine(collision));
        }
    }

    IEnumerator DestroyCoroutine(Collision collision)
    {
        Instantiate(Resources.Load("BigExplosion"), collision.transform.position + Vector3.back * 2.0f, Quaternion.identity);
        Camera.main.transform.Search("Filter").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Camera.main.transform.Search("Filter").gameObject.SetActive(false);
        // Hides the bullet while the coroutine keeps running; the object itself is destroyed only
        // at the end.
        gameObject.GetComponent<Renderer>().enabled = false;
        // Nullable equality with the stored position is true only when the player's current planet
        // is the one this bullet aimed at; the impulse points from the bullet to the player.
        if (Utils.PlayerScript.GetPlanet().Equals(target))
        {
            Utils.PlayerScript.Catacroquer();
            Utils.PlayerScript.GetComponent<Rigidbody>().AddForce(Utils.Player.transform.position - transform.position, ForceMode.Impulse);
        }

        collision.gameObject.BroadcastMessage("Kill", SendMessageOptions.DontRequireReceiver);

        Destroy(collision.gameObject);
        yield return new WaitForSeconds(0.15f);
        Camera.main.transform.Search("Filter").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        Camera.main.transform.Search("Filter").gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
