/*
 * Serves as a level cube on the selection map: it spins slowly, shows one star sprite per star
 * saved for its level and loads that level when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCube : MonoBehaviour {

	public string levelName;
	private int stars = 0;

	// Use this for initialization
	void Start () {	
		// Stars light cumulatively, so 2 stored stars turn on estrella1 and estrella2, and zero or
		// negative shows none.
		stars = GameData.GetStars(levelName);
		if (stars > 0) {
			transform.Search("estrella1").GetComponent<SpriteRenderer>().enabled = true;
		}

		if (stars > 1) {
			transform.Search("estrella2").GetComponent<SpriteRenderer>().enabled = true;
		}

		if (stars > 2) {
			transform.Search("estrella3").GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 0, Time.deltaTime*20);
	}

	void OnTouched() {
		LevelConfig.LoadLevel(levelName);
	}
}
