/*
 * Tracks the current language code and converts between Unity SystemLanguage, the TextLanguage
 * enum, short language codes and CultureInfo. Setting CurrentLanguage to a new code starts a
 * coroutine that picks the font substitution set for that code and waits for AssetBundleManager.
 * It then loads each substitute font and points the matching proxy UIFonts at it. Finally it
 * refreshes UI anchors and notifies the static ILanguageObserver list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fentera.Settings.Models;
using UnityEngine;

/// <summary>
/// Font substitutions for one language code; the first set in the list also serves as the fallback
/// for any code that has no set of its own.
/// </summary>
[Serializable]
public class FontSubSet
{
	public string LanguageCode;
	public FontSub[] FontSubs;
}

/// <summary>
/// Maps a proxy key to the bundle asset of the font to load; when several subs share one FontRef,
/// that font is loaded once.
/// </summary>
[Serializable]
public class FontSub
{
	public string Key;

	[AssetBundleLink(typeof (UIFont), "shared_ui", false)]
	public string FontRef;
}

/// <summary>
/// A font whose replacement is switched at runtime; FontSub entries find it by Key.
/// </summary>
[Serializable]
public class FontProxy
{
	public string Key;
	public UIFont Font;
}

/// <summary>
/// Station for all things to do with language selection
/// </summary>
public class LanguageManager : MonoBehaviour
{
	#region Instance
	private static LanguageManager m_instance;
	public static LanguageManager Instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion

	/// <summary>
	/// Static, so observers registered through Add outlive any LanguageManager instance and are
	/// notified by whichever instance changes the language.
	/// </summary>
	private static List<ILanguageObserver> m_languageObservers = new List<ILanguageObserver>();

	private string m_currentLanguage;
	public static string DefaultLanguage = "en";
	/// <summary>
	/// Returns the language code for the game's current language
	/// </summary>
	public string CurrentLanguage
	{
		get
		{
			return m_currentLanguage;
		}

		set
		{
			// Assigning the code that is already current does nothing, so no fonts reload and no
			// observer is notified again.
			if (m_currentLanguage != value)
			{
				m_currentLanguage = value;

				// Stopping a substitution that is still running keeps only the latest language's
				// coroutine alive, so two quick switches can't apply their fonts out of order.
				if (m_changeFontSubstitutionsRoutine != null)
				{
					StopCoroutine(m_changeFontSubstitutionsRoutine);
				}
				m_changeFontSubstitutionsRoutine = StartCoroutine(SetSubs(m_currentLanguage));
			}
		}
	}

	[SerializeField]
	private List<FontSubSet> m_fontSubSets = new List<FontSubSet>();

	[SerializeField]
	private List<FontProxy> m_proxyFonts = new List<FontProxy>();
	/// <summary>
	/// Index into m_fontSubSets of the set last applied; because it starts at 0, the first set
	/// counts as already active and switching to it loads no fonts.
	/// </summary>
	private int m_currentSubSet;

	private Coroutine m_changeFontSubstitutionsRoutine;

	public CultureInfo CurrentCultureInfo
	{
		get
		{
			return LanguageCodeToCultureInfo(m_currentLanguage);
		}
	}

	public static TextLanguage SystemLanguageToTextLanguage(SystemLanguage a_systemLanguage)
	{
		switch (a_systemLanguage)
		{
			case SystemLanguage.French:
			{
				return TextLanguage.French;
			}
			case SystemLanguage.German:
			{
				return TextLanguage.German;
			}
			case SystemLanguage.Spanish:
			{
				return TextLanguage.Spanish;
			}
			case SystemLanguage.Russian:
			{
				return TextLanguage.Russian;
			}
			case SystemLanguage.Japanese:
			{
				return TextLanguage.Japanese;
			}
			case SystemLanguage.Korean:
			{
				return TextLanguage.Korean;
			}
			case SystemLanguage.Italian:
			{
				return TextLanguage.Italian;
			}
			case SystemLanguage.Portuguese:
			{
				return TextLanguage.PortugueseBrazil;
			}
			// Both Unity Chinese values map to simplified Chinese.
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
			{
				return TextLanguage.ChineseSimplified;
			}
			case SystemLanguage.Polish:
			{
				return TextLanguage.Polish;
			}
		}

		// Any system language not listed falls back to English; no case here returns
		// SpanishLatinAmerica.
		return TextLanguage.English;
	}

	/// <summary>
	/// Inverse of LanguageCodeToTextLanguage: for example PortugueseBrazil gives "pt-br", which
	/// maps back to PortugueseBrazil. English and any unlisted value give "en".
	/// </summary>
	public static string TextLanguageToCode(TextLanguage a_systemLanguage)
	{
		switch (a_systemLanguage)
		{
			case TextLanguage.French:
				return "fr";
			case TextLanguage.German:
				return "de";
			case TextLanguage.Spanish:
				return "es";
			case TextLanguage.Russian:
				return "ru";
			case TextLanguage.Japanese:
				return "ja";
			case TextLanguage.Korean:
				return "ko";
			case TextLanguage.Italian:
				return "it";
			case TextLanguage.PortugueseBrazil:
				return "pt-br";
			case TextLanguage.ChineseSimplified:
				return "zh";
			case TextLanguage.Polish:
				return "pl";
			case TextLanguage.SpanishLatinAmerica:
				return "es-lat"; 
			default:
				return "en";
		}
	}

	/// <summary>
	/// Codes not listed, including "en" and null, fall through to English.
	/// </summary>
	public static TextLanguage LanguageCodeToTextLanguage(string a_languageCode)
	{
		switch (a_languageCode)
		{
			case "fr":
			{
				return TextLanguage.French;
			}
			case "de":
			{
				return TextLanguage.German;
			}
			case "es":
			{
				return TextLanguage.Spanish;
			}
			case "ru":
			{
				return TextLanguage.Russian;
			}
			case "ja":
			{
				return TextLanguage.Japanese;
			}
			case "ko":
			{
				return TextLanguage.Korean;
			}
			case "it":
			{
				return TextLanguage.Italian;
			}
			case "pt-br": 
			{
				return TextLanguage.PortugueseBrazil;
			}
			case "zh":
			{
				return TextLanguage.ChineseSimplified;
			}
			case "pl":
			{
				return TextLanguage.Polish;
			}
			case "es-lat":
		    {
		    	return TextLanguage.SpanishLatinAmerica;
		    }
		
			default:
				return TextLanguage.English;
			
		}
	}

	/// <summary>
	/// "es-lat" shares the es-ES culture with "es", so culture-based formatting is the same for
	/// both; unknown codes use en-US.
	/// </summary>
	public static CultureInfo LanguageCodeToCultureInfo(string a_languageCode)
	{
		switch (a_languageCode)
		{
			case "fr":
			{
				return CultureInfo.GetCultureInfo("fr-FR");
			}
			case "de":
			{
				return CultureInfo.GetCultureInfo("de-DE");
			}
			case "es":
			{
				return CultureInfo.GetCultureInfo("es-ES");
			}
			case "ru":
			{
				return CultureInfo.GetCultureInfo("ru-RU");
			}
			case "ja":
			{
				return CultureInfo.GetCultureInfo("ja-JP");
			}
			case "ko":
			{
				return CultureInfo.GetCultureInfo("ko-KR");
			}
			case "it":
			{
				return CultureInfo.GetCultureInfo("it-IT");
			}
			case "pt-br":
			{
				return CultureInfo.GetCultureInfo("pt-BR");
			}
			case "zh":
			{
				return CultureInfo.GetCultureInfo("zh-CN");
			}
			case "pl":
			{
				return CultureInfo.GetCultureInfo("pl-PL");
			}
			case "es-lat":
		    {
		    	return CultureInfo.GetCultureInfo("es-ES");
		    }

			default:
			{
				return CultureInfo.GetCultureInfo("en-US");
			}
		}
	}

	#region Unity Functions
	void Awake()
	{
		m_instance = this;
		// Assigns the field directly rather than through CurrentLanguage, so no font coroutine
		// starts and no observer is notified at startup.
		m_currentLanguage = DefaultLanguage;
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}
	#endregion

	public static void Add(ILanguageObserver a_observer)
	{
		m_languageObservers.Add(a_observer);
	}
	
	public static void Remove(ILanguageObserver a_observer)
	{
		m_languageObservers.Remove(a_observer);
	}
	
	private IEnumerator SetSubs(string a_languageCode)
	{
		// Stays 0 when no set matches, so an unmatched code selects the first set.
		var newSubSetIndex = 0;
		for (var i = 0; i < m_fontSubSets.Count; i++)
		{
			var fontSubSet = m_fontSubSets[i];
			if (fontSubSet.LanguageCode == a_languageCode)
			{
				newSubSetIndex = i;
				break;
			}
		}
		
		if (newSubSetIndex != m_currentSubSet)
		{
			var subSet = m_fontSubSets[newSubSetIndex];
			var loadedFonts = new Dictionary<string, UIFont>();
			// Font loading needs the asset bundle manager, so the coroutine waits one frame at a
			// time until it exists and reports that it is initialized.
			while (AssetBundleManager.Instance == null || !AssetBundleManager.Instance.IsInitialized())
			{
				yield return null;
			}

			var assetBundleManager = AssetBundleManager.Instance;
			foreach (var sub in subSet.FontSubs)
			{
				// Fonts are cached by FontRef, so each distinct asset loads once even when several
				// keys share it.
				if (!loadedFonts.ContainsKey(sub.FontRef))
				{
					var load = assetBundleManager.LoadAssetAsync<GameObject>(sub.FontRef);
					if (load == null)
					{
						// If a load can't be started the coroutine ends here: no proxy changes,
						// m_currentSubSet keeps its old value, and neither the anchor refresh nor
						// the observers run for this change.
						yield break;
					}
					while (load.MoveNext())
					{
						yield return load.Current;
					}
					var font = load.GetAsset<UIFont>();
					loadedFonts.Add(sub.FontRef, font);
				}
			}

			foreach (var sub in subSet.FontSubs)
			{
				// Subs whose Key matches no proxy font are skipped; a matching proxy gets the
				// loaded font as its replacement.
				var m = m_proxyFonts.FirstOrDefault(a_p => a_p.Key == sub.Key);
				if (m != null)
				{
					m.Font.replacement = loadedFonts[sub.FontRef];
					// Replaces the loaded material's shader with the one NGUIShader.Find returns
					// for the same shader name.
					m.Font.replacement.material.shader = NGUIShader.Find(m.Font.replacement.material.shader.name);
				}
			}

			// Recorded only after every matching proxy has been updated.
			m_currentSubSet = newSubSetIndex;
		}

		// Runs even when the set was unchanged, so anchors are refreshed and observers notified on
		// every language change that reaches this point.
		if (UI2D.Instance != null)
		{
			UI2D.Instance.BroadcastMessage("UpdateAnchors", SendMessageOptions.DontRequireReceiver);
		}


		for (int i = 0; i < m_languageObservers.Count; i++)
		{
			m_languageObservers[i].OnLanguageChanged(m_currentLanguage);
		}
	}
}
