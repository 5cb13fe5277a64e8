using UnityEngine;

/// <summary>
/// Sharing: keeps the text to share for the last finished level.
/// </summary>
public class SocialUtils : MonoBehaviour {

    static string winMessage;

    public static void SetWinMessage(string level, int stars)
    {
        winMessage = "I got " + stars + " of 3 stars in " + level + "!";
    }
}
