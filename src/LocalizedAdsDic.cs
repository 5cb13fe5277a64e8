/*
 * Maps system language names to three-string arrays of ad prompt text. The static constructor
 * fills English, Spanish and Portuguese, and any other key gets the English array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LocalizedAdsDic
{

    static Dictionary<string, string[]> adsDictionary;
    static string[] defaultText;

    static LocalizedAdsDic(){
        adsDictionary = new Dictionary<string, string[]>();
        defaultText = new string[] { "WAIT", "WATCH AN AD", "0" };
		// The English entry and the fallback are one array instance, and callers receive the
		// stored arrays themselves, so an edit would change what every caller sees.
		adsDictionary.Add(SystemLanguage.English.ToString(), defaultText);
        adsDictionary.Add(SystemLanguage.Spanish.ToString(), new string[] { "ESPERA", "VER UN ANUNCIO", "20" });
        adsDictionary.Add(SystemLanguage.Portuguese.ToString(), new string[] { "ESPERA", "VER UM ANÚNCIO", "20"});
    }

    /// <summary>
    /// Delegates unchanged to GetAdsLocalized.
    /// </summary>
    public static string[] GetAdsLocalizedMock(string lang)
    {
        return GetAdsLocalized(lang);
    }

    public static string[] GetAdsLocalized(string lang)
    {
        string[] outStrings = null;
        if (adsDictionary.TryGetValue(lang, out outStrings))
        {
            return outStrings;
        }
        else
        {
            //default
            return defaultText;
        }
    }

}
