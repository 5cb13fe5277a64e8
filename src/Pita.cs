/*
 * Each frame, with about a 1% chance, shows a random child for 0.8 to 4 seconds and then hides it
 * again.
 */
using UnityEngine;
using System.Collections;

public class Pita : OverPlanet {

    void Update()
    {
        if (Random.Range(0.0f, 100.0f) > 99.0f)
        {
            // The integer Range excludes its upper bound, so the index stays below childCount.
            int childnumber = Random.Range(0, transform.childCount);
            StartCoroutine(Activate(childnumber));
        }
    }

    IEnumerator Activate(int childnumber)
    {
        if (transform.GetChild(childnumber).gameObject.activeSelf)
        {
            // A child already shown keeps the timer it has.
            yield break;
        }
        transform.GetChild(childnumber).gameObject.SetActive(true);
        yield return new WaitForSeconds(Random.Range(0.8f, 4.0f));
        transform.GetChild(childnumber).gameObject.SetActive(false);
    }
}
