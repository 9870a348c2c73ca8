// Stand-in for I2 Localization (I2.Loc): a current language and the terms per language (set by the host or
// a scene: LocalizationManager.Terms[language][term] = text); the known languages are those Terms holds.
// Localize shows its term in the current language in the Text on its GameObject; SetLanguage
// switches the language only when it is known, and every Localize shows the new language.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();
		public static string CurrentLanguage { get; private set; } = "English";

		static LocalizationManager()
		{
			Host.Resetting += () => CurrentLanguage = "English";
		}

		public static bool SetCurrentLanguage(string language)
		{
			if (!Terms.ContainsKey(language)) return false;
			CurrentLanguage = language;
			foreach (Localize l in Host.Live<Localize>().ToList()) l.OnLocalize();
			return true;
		}

		public static string GetTranslation(string term)
		{
			return term != null && Terms.TryGetValue(CurrentLanguage, out var terms) && terms.TryGetValue(term, out string text) ? text : null;
		}
	}

	public class Localize : MonoBehaviour
	{
		public string Term;

		void OnEnable() { OnLocalize(); }

		public void SetTerm(string primary, string secondary = null)
		{
			Term = primary;
			OnLocalize();
		}

		public void OnLocalize()
		{
			string text = LocalizationManager.GetTranslation(Term);
			Text label = GetComponent<Text>();
			if (text != null && label != null) label.text = text;
		}
	}

	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		public void ApplyLanguage()
		{
			LocalizationManager.SetCurrentLanguage(_Language);
		}
	}
}
