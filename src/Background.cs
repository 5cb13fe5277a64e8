/*
 * Declares a component whose Start method does nothing.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	void Start ()
	{
	}
}
