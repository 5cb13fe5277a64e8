/*
 * Runs the out-of-credits screen. Start fills in the credit count and the localized texts, then
 * Update counts down until free credits arrive. When the wait runs out, an empty balance is topped
 * up by the configured increment and Colapse swaps the timer for the active button. RewardButton
 * can also send Colapse after a finished ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfCreditsTimer : MonoBehaviour
{
    private Text timeCounterText;
    private Text creditsText;
    private Text timerToCreditsLocText;
    private bool loop = true;
    private bool colapse = false;
    private Transform hemeraIn;
    private Transform rewardButton;

    void Start()
    {
        timeCounterText = GetComponent<Text>();
        creditsText = GameObject.Find("CreditText").GetComponent <Text>();
        creditsText.text = "" + GameData.GetCredits();
        hemeraIn = GameObject.Find("HemeraInactiva").transform;
        rewardButton = GameObject.Find("RewardButton").transform;
        Text rewardButtonText = GameObject.Find("RewardButtonText").GetComponent<Text>();
        // The localized array holds the timer label at index 0, the button text at 1, and at 2 an
        // integer horizontal shift for the Wait object.
        rewardButtonText.text = LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[1];
        timerToCreditsLocText = GameObject.Find("TimerToCreditsLText").GetComponent<Text>();
        timerToCreditsLocText.text = LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[0];
        Vector3 offset = Vector3.right * int.Parse(LocalizedAdsDic.GetAdsLocalizedMock(Application.systemLanguage.ToString())[2]);
        GameObject.Find("Wait").transform.position = (GameObject.Find("Wait").transform.position) + offset;
    }

    // Update is called once per frame
    void Update()
    {
        if (colapse)
        {
            // After Colapse, the inactive image moves up 50 units every frame.
            hemeraIn.position += Vector3.up * 50;
        }
        if (loop)
        {
            int timeUntilCredits = GameData.GetTimeUntilCredits();
            string newTime = Utils.FormatTime(timeUntilCredits);

            // Work is done only when the formatted time changes, not every frame.
            if (!timeCounterText.text.Equals(newTime))
            {
                int actualCredits = GameData.GetCredits();
                if (timeUntilCredits < 0)
                {
                
                    // Credits are granted only when the balance is empty, so a balance already
                    // refilled by a finished ad is not raised twice.
                    if (timeUntilCredits < 0 && actualCredits <= 0)
                    {
                        actualCredits = GameData.GetCredits() + GameData.GetConfCreditsIncrement();
                        GameData.SetCredits(actualCredits);
                    }
                    creditsText.text = actualCredits + "";
                    Colapse();
                
                    // Polling stops here, so the grant and Colapse happen once per screen load.
                    loop = false;
                }
                else
                {
                    timeCounterText.text = newTime;
                }
            }
        }
    }

    public void Colapse()
    {
        colapse = true;
        GameObject.Find("CreditText").GetComponent<Text>().text = "" + GameData.GetCredits();
        GameObject.Find("TimerToCredits").GetComponent<Text>().enabled = false;
        timerToCreditsLocText.enabled = false;
        GameObject.Find("HemeraActiva").GetComponent<Image>().enabled = true;
        GameObject.Find("HemeraActiva").GetComponent<Button>().interactable = true;
    }
}
