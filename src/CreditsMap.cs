/*
 * Shows the player's credit count on free-to-play builds only, keeps just the one of its two named
 * variants that fits the screen size, and refreshes the text from the game data every half second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CreditsMap : MonoBehaviour {

	private Text creditsText;

	// Use this for initialization
	void Start () {
		if (!Config.FREE_TO_PLAY) {
			gameObject.SetActive(false);
			return;
		}

		if(name.Equals("CreditsImageT") && Utils.IsSmallScreen()) {
			gameObject.SetActive(false);
			return;
		}

		if(name.Equals("CreditsImageP") && !Utils.IsSmallScreen()) {
			gameObject.SetActive(false);
			return;
		}

		// Expects the first child to hold the Text, and the polling loop runs until this object is
		// disabled or destroyed.
		creditsText = transform.GetChild(0).transform.GetComponent<Text>();		
		StartCoroutine(UpdateCredits());
	}

	IEnumerator UpdateCredits() {
		while(true) {
        	creditsText.text = GameData.GetCredits().ToString();
        	yield return new WaitForSeconds(0.5f);
		}
	}


}
