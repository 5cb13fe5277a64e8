/*
 * Player variant for platform sections that turns on gravity of -25, starts moving right at 4
 * units per second and marks itself as being in a massive area. The first ground contact sets
 * ROLL, switches gravity off and schedules Land after 0.3 seconds; later contacts set PLANET. The
 * planet position is taken as 200 units below the player, and the camera aims 10 units ahead.
 */
using UnityEngine;

public class PlayerPlatformer : Player
{
    private bool landed = false;

    void Start()
    {
        base.Start();
        // Physics.gravity is global, so this changes gravity for every rigidbody in the scene.
        Physics.gravity = Vector3.up * -25.0f;
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().velocity = Vector3.right * 4.0f;
        isInMasive = true;
    }

    protected override void OnCollisionEnter(UnityEngine.Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (collision.gameObject.CompareTag(Tag.GROUND))
        {
            if (landed)
            {
                status = PStatus.PLANET;
            }
            else
            {
                status = PStatus.ROLL;
                Invoke("Land", 0.3f);
                GetComponent<Rigidbody>().useGravity = false;
                landed = true;
            }
        }
    }

    protected override Vector3 GetInPlanetPosition()
    {
        return transform.position + Vector3.down * 200.0f;
    }

    public override Vector3 GetTarget()
    {
        return transform.position + Vector3.right * 10.0f;
    }

    protected override Vector3 GetClosestPlanetPosition()
    {
        return GetInPlanetPosition();
    }
}
