/*
 * Extension methods for Unity transforms, colliders and vectors: recursive child lookup by name or
 * tag, sprite-based sizing, and scene-wide searches over objects tagged as planets. The sizing
 * helpers fall back to plain transform scale when no sprite can be read. The planet searches query
 * every tagged object on each call.
 */
using UnityEngine;


public static class Extensions
{
    /// <summary>
    /// Depth-first search that checks the transform itself before its children and returns the
    /// first match, or null when none matches.
    /// </summary>
    public static Transform Search(this Transform target, string name)
    {
        if (target.name == name) return target;

        for (int i = 0; i < target.childCount; ++i)
        {
            Transform result = Search(target.GetChild(i), name);
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Same depth-first order as Search, matching on tag; the target itself counts as a match.
    /// </summary>
    public static Transform FindChildWithTag(this Transform target, string tag)
    {
        if (target.tag == tag) return target;

        for (int i = 0; i < target.childCount; ++i)
        {
            Transform result = FindChildWithTag(target.GetChild(i), tag);
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Height in world units. Sprite extents are half-sizes, so extents.y 0.5 under lossyScale.y 3
    /// gives 1 × 3 = 3. Without a SpriteRenderer, or if reading one throws, it returns
    /// lossyScale.y.
    /// </summary>
    public static float GetWorldUnits(this Transform target)
    {
        float height = 0f;
        Sprite _sprite;
        try
        {
            if (target.GetComponents<SpriteRenderer>().Length <= 0)
                return target.lossyScale.y;
            _sprite = target.GetComponent<SpriteRenderer>().sprite;
        }
        catch
        {
            if (Config.LOG)
                Debug.Log("Catch: GetWorldUnits");
            return target.lossyScale.y;
        }
        height = (_sprite.bounds.extents.y * 2) * target.lossyScale.y;

        return height;
    }

    /// <summary>
    /// Scales a sprite so its half-height equals scale times the parent sprite's half-height: scale
    /// 0.5, parent extents 2 and own extents 1 give 0.5 × 2 / 1 = 1. If reading its own sprite
    /// throws, scale is applied uniformly to all three axes.
    /// </summary>
    public static void SetScale(this Transform target, float scale)
    {
        Sprite _sprite;
        try
        {
            _sprite = target.GetComponent<SpriteRenderer>().sprite;
        }
        catch
        {
            target.localScale = new Vector3(scale, scale, scale);
            if (Config.LOG)
                Debug.Log("Catch: SetScale");
            return;

        }

        // Stays 1 when the parent's sprite cannot be read, so scale is then measured against one
        // unit.
        float _referenceRadius = 1;

        try
        {
            _referenceRadius = target.parent.GetComponent<SpriteRenderer>().sprite.bounds.extents.y;
        }
        catch
        {
            if (Config.LOG)
                Debug.Log("Catch: Parent is not a sprite");
        }

        float targetScale = ((scale * _referenceRadius) / _sprite.bounds.extents.y);
        // z is kept so only x and y follow the sprite size.
        target.localScale = new Vector3(targetScale, targetScale, target.localScale.z);

    }

    public static T GetParentScript<T>(this Transform target) where T : Component
    {
        // Needs a parent; the cast yields null if the parent has no T component.
        return (T)target.parent.gameObject.GetComponent(typeof(T));
    }

    public static Vector3 GetClosestPlanetPosition(this Transform target)
    {
        return target.GetClosestPlanet().position;
    }
    public static Transform GetClosestPlanet(this Transform target)
    {
        GameObject[] planets = GameObject.FindGameObjectsWithTag(Tag.PLANET);
        // Planets 1000 or more units away are never chosen, so the result is null when none is
        // nearer or none exists.
        float dist = 1000f;
        Transform closestPlanet = null;
        foreach (GameObject planet in planets)
        {
            float dist_current = Vector3.Distance(target.position, planet.transform.position);
            if (dist_current < dist)
            {
                closestPlanet = planet.transform;
                dist = dist_current;
            }
        }
        return closestPlanet;
    }

    /// <summary>
    /// Returns the planet with the smallest x offset that is at least modificador ahead of the
    /// target and below 1000. Planets nearer in x than that are skipped, and those with x above
    /// -400 that no camera sees get a KataKroker message. Example: target x 0, modificador 5,
    /// planets at 3 and 12: 3 is skipped, 12 is returned.
    /// </summary>
    public static Transform GetClosestPlanetXAxis(this Transform target, float modificador)
    {
        GameObject[] planets = GameObject.FindGameObjectsWithTag(Tag.PLANET);
        float dist = 1000f;
        Transform closestPlanet = null;
        foreach (GameObject planet in planets)
        {
            float distCurrent = planet.transform.position.x - target.position.x;

            // dist only shrinks when a planet is chosen, so every skipped planet still reaches the
            // inner check.
            if (distCurrent < dist)
            {
                if (planet.transform.position.x < target.position.x + modificador)
                {

                    if (planet.transform.position.x > -400 &&
                        !planet.GetComponent<Renderer>().isVisible) //Then we know it's behind player or really close to him 
                        planet.SendMessage("KataKroker", SendMessageOptions.DontRequireReceiver);

                }
                else
                {
                    closestPlanet = planet.transform;
                    dist = distCurrent;
                }
            }

        }
        return closestPlanet;
    }


    //COLLISIONS
    public static bool HasTag(this Collision collision, string tag)
    {
        return collision.gameObject.CompareTag(tag);
    }
    public static bool HasTag(this Collision collision, params string[] tags)
    {
        for (int i = 0; i < tags.Length; i++)
        {
            if (collision.gameObject.CompareTag(tags[i]))
                return true;
        }

        return false;
    }
    public static bool HasTag(this Collider other, params string[] tags)
    {
        for (int i = 0; i < tags.Length; i++)
        {
            if (other.CompareTag(tags[i]))
                return true;
        }

        return false;
    }

    //GAMEPLAY
    public static bool HasParentTag(this Transform target, string tag)
    {
        // Only the direct parent is checked, not further ancestors.
        if (target.parent == null)
            return false;
        if (target.parent.gameObject.CompareTag(tag))
            return true;
        
        return false;
    }

    //VECTORS 
    public static Vector3 IgnoreZ(this Vector3 vector)
    {
        // Projects the vector onto the z = 0 plane.
        return new Vector3(vector.x, vector.y, 0);
    }
}
