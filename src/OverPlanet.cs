using UnityEngine;

/// <summary>
/// On start, stands the object upright on the surface of its closest planet.
/// </summary>
public class OverPlanet : MonoBehaviour {

    protected void Start()
    {
        Transform planet = transform.GetClosestPlanet();
        if (planet == null)
        {
            return;
        }
        transform.position = Utils.PositionOverPlanet(planet, transform);
        transform.rotation = Utils.RotationOverPlanet(planet, transform);
    }
}
