/*
 * On Awake, finds the scene object named LocalizationController, initializes it and applies the
 * stored language, then forwards translation and adapter calls to it. The preference is stored as
 * a SystemLanguage. GetCurrentLang maps it to Lang, and SetLanguage writes it back, with English
 * as the fallback in both directions for anything other than English and Russian.
 */
using UnityEngine;

namespace Norvaren.Localization
{
	public class LocalizationManager : GameObjectSingleton<LocalizationManager>
	{
		public LocalizationController controller;

		private void Awake()
		{
			var go = GameObject.Find("LocalizationController");
			if (go == null)
			{
				throw new System.NullReferenceException("[Localization] 'LocalizationController' must be added to Scene!");
			}

			controller = go.GetComponent<LocalizationController>();

			if (controller == null)
			{
				throw new System.NullReferenceException("[Localization] 'LocalizationController' must be added to Scene!");
			}

			// Init must come first, because SetLanguage indexes the table that Init parses.
			controller.Init();

			InitStartLanguage();
		}

		public void InitStartLanguage()
		{
			SetLanguage(GetCurrentLang());
		}

		public string GetTranslate(string id)
		{
			return controller.GetTranslate(id);
		}

		public string GetTranslate(string id, params object[] args)
		{
			return controller.GetTranslate(id, args);
		}

		public LocalizationAdapter AddRuntimeAdapter(LocalizationAdapter adapter)
		{
			controller.AddLocalizationAdapter(adapter);
			return adapter;
		}


		public void ToggleLanguage()
		{
			// Decides from the stored preference rather than the controller's field.
			// GetCurrentLang yields only EN or RU, so this flips between the two.
			if (GetCurrentLang() == Lang.EN)
			{
				SetLanguage(Lang.RU);
			}
			else
			{
				SetLanguage(Lang.EN);
			}
		}

		public void SetLanguage(Lang lang)
		{
			controller.SetLanguage(lang);
			PrefsManager.Inst.SetLanguage(GetSystemLanguageByGameLanguage(lang));
		}

		public Lang GetCurrentLang()
		{
			SystemLanguage systemLanguage = Application.systemLanguage;
			// The device language is passed as the argument to GetLanguage.
			SystemLanguage systemLanguageFromPrefsManager = PrefsManager.Inst.GetLanguage(systemLanguage);
			return GetGameLanguageBySystemLanguage(systemLanguageFromPrefsManager);
		}

		public SystemLanguage GetSystemLanguageByGameLanguage(Lang language)
		{
			switch (language)
			{
				case Lang.EN: return SystemLanguage.English;
				case Lang.RU: return SystemLanguage.Russian;
				default: return SystemLanguage.English;
			}
		}

		public Lang GetGameLanguageBySystemLanguage(SystemLanguage systemLanguage)
		{
			switch (systemLanguage)
			{
				case SystemLanguage.English: return Lang.EN;
				case SystemLanguage.Russian: return Lang.RU;
				default:
					return Lang.EN;
			}
		}
	}
}
