/*
 * Holds the parsed localization table, the active language's id-to-text map and the registered
 * adapters. Init parses the JSON asset and registers the adapters held by the scene wrappers.
 * SetLanguage must run next, because GetTranslate reads the active map and UpdateAdapters pushes
 * each language change to every adapter. Adapters receive GetTranslate as their lookup delegate,
 * so a refresh reads whichever language is active at that moment.
 */
using System.Collections.Generic;
using Norvaren.Data;
using UnityEngine;

namespace Norvaren.Localization
{
	public class LocalizationController : MonoBehaviour
	{
		private const Lang defLanguage = Lang.EN;

		[Tooltip("Select the Json localization data asset")]
		public TextAsset jsonAsset;

		[Space]
		[Header("Must be filled from editor script")]
		public List<LocalizationAdapterSceneWrapper> localizationAdaptersSceneWrappers;

		/// <summary>
		/// SetLanguage indexes the outer level by lowercase language name, and GetTranslate indexes
		/// the inner level by id.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> localizationData;

		private Dictionary<string, string> curLanguageData;

		private List<LocalizationAdapter> localizationAdapters = new List<LocalizationAdapter>();

		private Lang curLanguage = Lang.EN;

		/// <summary>
		/// Stays false between Init and the first SetLanguage, and GetTranslate uses the map
		/// without a null check.
		/// </summary>
		public bool IsInitData => curLanguageData != null;

		public void Init()
		{
			localizationData = GetLocalizationData();
			InitAdaptersFromSceneWrappers();
		}

		private void InitAdaptersFromSceneWrappers()
		{
			// A second Init call registers every wrapper's adapter again, so each one would then
			// be refreshed twice per language change.
			foreach (LocalizationAdapterSceneWrapper localizationAdaptersSceneWrapper in localizationAdaptersSceneWrappers)
			{
				if (localizationAdaptersSceneWrapper == null)
				{
					Debug.LogError("[Localization] LocalizationAdapter has been removed! Need to update LocalizationAdapters from Scene!");
					continue;
				}

				var adapter = localizationAdaptersSceneWrapper.localizationAdapter;

				AddLocalizationAdapter(adapter);
			}
		}

		private Dictionary<string, Dictionary<string, string>> GetLocalizationData()
		{
			if (jsonAsset == null)
			{
				throw new System.NullReferenceException("[Localization] 'jsonAsset' is not be setted in LocalizationController!");
			}

			var serizlizable = JsonUtility.FromJson<LocalizationDataSerizlizable>(jsonAsset.text);
			return serizlizable.GetLocaliztionData();
		}

		public string GetTranslate(string id, params object[] args)
		{
			var localize = GetTranslate(id);

			// A missing id falls back to the id itself, which is then formatted. For example,
			// "Score: {0}" with 5 yields "Score: 5", and a placeholder index beyond args throws
			// FormatException.
			if (args != null && args.Length > 0)
			{
				localize = string.Format(localize, args);
			}


			return localize;
		}

		public void SetLanguage(Lang lang)
		{
			curLanguage = lang;
			string languageFolderKey = curLanguage.ToString()
												  .ToLower();
			// Lang.RU becomes "ru". The indexer throws KeyNotFoundException when the table has no
			// such key.
			curLanguageData = localizationData[languageFolderKey];
			UpdateAdapters();
		}

		public string GetTranslate(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				Debug.LogWarning("[LanguageController] localization Id can't be null or empty string!");
				return string.Empty;
			}

			curLanguageData.TryGetValue(id, out var localize);

			if (string.IsNullOrEmpty(localize))
			{
				// Misses are logged outside the editor only when Config.Debug is set, and inside
				// the editor only in play mode.
				if (!Const.IS_EDITOR && Config.Debug || Const.IS_EDITOR && Application.isPlaying)
				{
					Debug.LogWarning($"[LanguageController] Translate not found for id: '{id}'");
				}

				// Returning the id keeps a missing entry visible rather than empty.
				localize = id;
			}

			return localize;
		}


		[ContextMenu("UpdateAdapters")]
		public void UpdateAdapters()
		{
			// Adapters refresh in registration order. AddLocalizationAdapter does not refresh the
			// new adapter itself, so one added after SetLanguage is reached here only on the next
			// call.
			for (int i = 0; i < localizationAdapters.Count; i++)
			{
				localizationAdapters[i]
					.UpdateLocalization();
			}
		}

		public void AddLocalizationAdapter(LocalizationAdapter adapter)
		{
			// There is no duplicate check, so adding the same adapter twice makes UpdateAdapters
			// refresh it twice.
			adapter.GetTranslateAction = GetTranslate;
			localizationAdapters.Add(adapter);
		}
	}
}
