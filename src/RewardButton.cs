/*
 * Handles the out-of-credits popup. A player who has credits just closes it; otherwise a rewarded
 * video is shown, and a finished view grants credits and collapses the timer screen.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class RewardButton : MonoBehaviour
{
    public void  ShowRewardedAd()
    {

        if(GameData.GetCredits() > 0)
        {
            VisualUtils.CreditsPopupHide();
            return;
        }

        // Nothing happens when the video is not ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
            AnalyticsUtils.AddStarted();
        }
    }

    bool addSeen;

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameData.SetCredits(GameData.GetCredits() + GameData.GetConfCreditsIncrement());
                // DontRequireReceiver keeps this quiet if the found object has no Colapse method.
                GameObject.Find("TimerToCredits").SendMessage("Colapse", SendMessageOptions.DontRequireReceiver);

                AnalyticsUtils.AddFinished();
                addSeen = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void Close()
    {
        VisualUtils.CreditsPopupHide();
    }

    private int counter = 60;

    /// <summary>
    /// The popup is hidden 60 frames after a finished ad. Since counter then stays at 0, the hide
    /// is repeated every frame after that.
    /// </summary>
    private void Update()
    {
        if(counter == 0)
        {
            VisualUtils.CreditsPopupHide();
        }else if (addSeen)
        {
            counter--;
        }
    }
}
