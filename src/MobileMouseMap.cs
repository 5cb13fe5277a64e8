/*
 * Turns the end of the first touch into a raycast from the main camera and sends OnTouched to
 * whatever 3D collider it hits; other touches are ignored.
 */
using UnityEngine;

public class MobileMouseMap : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        if (Input.touchCount > 0) {

            Vector2 posTouch = Input.GetTouch(0).position;
            TouchPhase touchPhase = Input.GetTouch(0).phase;
            if (touchPhase.Equals(TouchPhase.Ended))
            {

                Ray ray = Camera.main.ScreenPointToRay(posTouch);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    hit.collider.gameObject.SendMessage("OnTouched");
                }
            }
        }
    }
}
