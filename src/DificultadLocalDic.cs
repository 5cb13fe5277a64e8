/*
 * Localised labels for the two difficulty levels, keyed by the Unity SystemLanguage name. Each
 * entry pairs the normal label with the easy one. When Config.INVERTIR_DIFICULTAD is set, the
 * labels shift up a step, so the normal slot reads as hard and the easy slot as normal, and more
 * languages are listed. Unlisted languages fall back to English labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class DificultadLocal
{
    private string normal;
    private string easy;

    public DificultadLocal(string normal, string easy)
    {
        this.normal = normal;
        this.easy = easy;
    }

    public string GetNormal()
    {
        return normal;
    }

    public string GetEasy()
    {
        return easy;
    }
}

public static class DificultadLocalDic
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards.
    /// </summary>
    private static Dictionary<string, DificultadLocal> dificultadDictionary;

    static DificultadLocalDic()
    {
        dificultadDictionary = new Dictionary<string, DificultadLocal>();

        // The flag is read only when the class is first used, so a later change does not rebuild
        // the table.
        if (Config.INVERTIR_DIFICULTAD)
        {
            dificultadDictionary.Add(SystemLanguage.Spanish.ToString(), new DificultadLocal("DIFÍCIL", "NORMAL"));
            dificultadDictionary.Add(SystemLanguage.English.ToString(), new DificultadLocal("HARD", "NORMAL"));
            dificultadDictionary.Add(SystemLanguage.French.ToString(), new DificultadLocal("DIFFICILE", "NORMAL"));
            dificultadDictionary.Add(SystemLanguage.Portuguese.ToString(), new DificultadLocal("DÍFICIL", "NORMAL"));
            dificultadDictionary.Add(SystemLanguage.Italian.ToString(), new DificultadLocal("DIFFICILE", "NORMALE"));
            dificultadDictionary.Add(SystemLanguage.German.ToString(), new DificultadLocal("SCHWER", "NORMAL"));
            dificultadDictionary.Add(SystemLanguage.ChineseSimplified.ToString(), new DificultadLocal("困难", "普通"));
            dificultadDictionary.Add(SystemLanguage.Chinese.ToString(), new DificultadLocal("困难", "普通"));
            dificultadDictionary.Add(SystemLanguage.Russian.ToString(), new DificultadLocal("Сложный", "Нормальный"));
            dificultadDictionary.Add(SystemLanguage.Japanese.ToString(), new DificultadLocal("難しい", "普通"));
            dificultadDictionary.Add(SystemLanguage.Korean.ToString(), new DificultadLocal("어려움", "보통"));
        }
        else
        {
            dificultadDictionary.Add(SystemLanguage.Spanish.ToString(), new DificultadLocal("NORMAL", "FÁCIL"));
            dificultadDictionary.Add(SystemLanguage.English.ToString(), new DificultadLocal("NORMAL", "EASY"));
            dificultadDictionary.Add(SystemLanguage.French.ToString(), new DificultadLocal("NORMAL", "FACILE"));
            dificultadDictionary.Add(SystemLanguage.Portuguese.ToString(), new DificultadLocal("NORMAL", "FÁCIL"));
            dificultadDictionary.Add(SystemLanguage.Italian.ToString(), new DificultadLocal("NORMALE", "FACILE"));
            dificultadDictionary.Add(SystemLanguage.German.ToString(), new DificultadLocal("NORMAL", "EINFACH"));
        }
    }

    public static DificultadLocal GetDifLocalized(string lang)
    {
        DificultadLocal dif = null;
        // Keys must match SystemLanguage.ToString(), which is what callers pass from
        // Application.systemLanguage.
        if (dificultadDictionary.TryGetValue(lang, out dif))
        {
            return dif;
        }
        else
        {
            // The fallback ignores the inversion flag, so in inverted mode an unlisted language
            // such as Dutch shows NORMAL/EASY instead of HARD/NORMAL.
            return new DificultadLocal("NORMAL","EASY");
        }
    }

    public static string GetDifLocalized(string lang, Difficulty dif)
    {
        DificultadLocal d = GetDifLocalized(lang);
        // Any difficulty other than EASY takes the normal label.
        if (dif.Equals(Difficulty.EASY))
        {
            return d.GetEasy();
        }
        return d.GetNormal();
    }
}
