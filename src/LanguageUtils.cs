/*
 * Holds short language codes and the code that counts, picks and switches the active language.
 * ChangeLanguage settles on a language name, passes it to Localization and parses it for
 * SetLanguage. SetLanguage sets the text language and follows AudioFallback to an audio language.
 * UpdateLanguageCallback is then invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LanguageUtils
{
    // Short names of the languages:
    public static Dictionary<Language, string> ShortName = new Dictionary<Language, string> {
        { Language.English,     "en" },
        { Language.Russian,     "ru" },
        { Language.Latvian,     "lv" },
        { Language.Chinese,     "zh" },
        { Language.Spanish,     "es" },
        { Language.Japanese,    "ja" },
        { Language.Korean,      "ko" },
    };

    public static int GetAllowedLanguagesCount()
    {
        int count = 0;
        foreach (Language lang in Enum.GetValues(typeof(Language)))
        {
            // None and All are excluded, so only real languages are counted.
            if (GlobalSetup.IsLanguageAllowed(lang) && lang != Language.None && lang != Language.All)
                count++;
        }

        return count;
    }

    public static string GetFirstAllowedLanguage()
    {
        foreach (Language lang in Enum.GetValues(typeof(Language)))
        {
            if (LanguageConfig.IsLanguageAllowed(lang) && lang != Language.None && lang != Language.All)
                return lang.ToString();
        }

        // Returned when no language is allowed.
        return "English";
    }

    public static void SetLanguage(Language lang)
    {
        LanguageConfig.CurrentLanguage = lang;

        LanguageConfig.CurrentAudioLanguage = lang;
        // Follows AudioFallback until it reaches a language in AudioLanguages, or None. A language
        // with no AudioFallback entry throws KeyNotFoundException. A fallback chain that loops
        // without reaching either would never end.
        while (LanguageConfig.CurrentAudioLanguage != Language.None
            && !LanguageConfig.AudioLanguages.Contains(LanguageConfig.CurrentAudioLanguage))
            LanguageConfig.CurrentAudioLanguage = LanguageConfig.AudioFallback[LanguageConfig.CurrentAudioLanguage];
    }

    public static Action UpdateLanguageCallback;

	// If language is null take the next allowed automatically
    public static void ChangeLanguage(string language = null)
    {
		Array arr = Enum.GetValues(typeof(Language));
		if (language == null)
		{
	        foreach (Language lang in arr)
	        {
	            // The comparison uses underlying enum values, and Enum.GetValues returns them
	            // sorted, so this finds the next allowed language after the current one.
	            if (LanguageConfig.IsLanguageAllowed(lang) && lang != Language.None 
					&& lang != Language.All && lang > LanguageConfig.CurrentLanguage)
	            {
	                language = lang.ToString();
	                break;
	            }
	        }
		}
		
		// Wraps around: if the current language was the last allowed one, the first allowed
		// language is taken.
		if (language == null)
		{
			foreach (Language lang in arr)
			{
				if (LanguageConfig.IsLanguageAllowed(lang) && lang != Language.None && lang != Language.All)
				{
					language = lang.ToString();
					break;
				}
			}
		}

        Localization.language = language;

        // Enum.Parse throws on an unknown name, on a name in the wrong case, or on null. Null
        // occurs when no language is allowed. The error is only logged, Localization.language has
        // already been set, and the callback below still runs.
        try
        {
            Language parsedLanguage = (Language)Enum.Parse(typeof(Language), language);
            SetLanguage(parsedLanguage);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }

        if (UpdateLanguageCallback != null) 
            UpdateLanguageCallback();
    }
}
