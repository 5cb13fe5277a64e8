/*
 * Fetches a remote JSON message when the object starts, passing the number of completed levels as
 * a query parameter. It stores the text, probability, link and two prefixes it finds through
 * GameData setters for later display. A failed request or missing response ends the coroutine
 * without touching stored values.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class ConfigurableText : MonoBehaviour
{

    string url = "http://messages.example/jmessage";
    // Use this for initialization
    IEnumerator Start()
    {
        url = url + "android?progress=" + GameData.GetCompletedLevels();
        WWW www = new WWW(url);
        yield return www;
        if (www == null || www.text == null || !string.IsNullOrEmpty(www.error))
        {
            Debug.Log("No text in server");
            yield break;
        }
        try
        {
            // Text for the device language wins, then the "default" key; with neither, an empty
            // string is stored, replacing any earlier text.
            var N = JSONNode.Parse(www.text);
            string textToUse = string.Empty;
            Debug.Log("Language " + Application.systemLanguage.ToString());
            if (N[Application.systemLanguage.ToString()] != null)
            {
                Debug.Log("Texto para " + Application.systemLanguage.ToString());
                textToUse = N[Application.systemLanguage.ToString()];
            }
            else if (N["default"] != null)
            {
                Debug.Log("Texto defecto");
                textToUse = N["default"];
            }
            Debug.Log(textToUse);
            GameData.SetConfigurableText(textToUse);

            if (N["probability"] != null)
            {
                // int.Parse throws on a non-numeric value; the catch below then skips the link and
                // prefix keys, while text already stored stays.
                GameData.SetTextProb(int.Parse(N["probability"]));
            }
            if (N["link"] != null)
            {
                Debug.Log(N["link"]);
                GameData.SetConfigurableTextLink(N["link"]);
            }
            if(N["prefix1"] != null) {
                GameData.SetPrefixIniIncCred(1,N["prefix1"]);
            }
            if (N["prefix2"] != null) {
                GameData.SetPrefixIniIncCred(2, N["prefix2"]);
            }
        }
        catch
        {
            Debug.Log("Invalid JSON");
        }
    }
}
