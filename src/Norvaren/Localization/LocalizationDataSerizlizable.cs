/*
 * Turns the rows deserialized from the localization JSON into a two-level dictionary. The values
 * of the first row name the inner keys. Each row from the second on becomes an outer entry keyed
 * by its own key, with one value per column. An empty cell falls back to the second row's value in
 * that column, then to the column name. In the editor, each gap is collected into a logged report.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvaren.Data;
using UnityEngine;

namespace Norvaren.Localization
{
	[Serializable]
	public class LocalizationDataSerizlizable
	{
		[Serializable]
		public class SerializedStringKeyValuesPair
		{
			[SerializeField]
			public string key;

			[SerializeField]
			public string[] value;
		}

		[SerializeField]
		private List<SerializedStringKeyValuesPair> data = new List<SerializedStringKeyValuesPair>();

		public Dictionary<string, Dictionary<string, string>> GetLocaliztionData()
		{
			var stringBuilder = new StringBuilder();

			// At least two rows are required, or these indexers throw ArgumentOutOfRangeException.
			var langIds = data[0].value;
			var langDefaultIds = data[1].value;


			Dictionary<string, Dictionary<string, string>> localizationDictionary = new Dictionary<string, Dictionary<string, string>>();

			// Starting at 1 also turns the fallback row itself into an entry.
			for (int i = 1; i < data.Count; i++)
			{
				var pair = data[i];
				Dictionary<string, string> targetLangDictionary = new Dictionary<string, string>();

				string localizeId = pair.key;

				string[] values = pair.value;
				for (int valueI = 0; valueI < langIds.Length; valueI++)
				{
					string targetLangId = langIds[valueI];

					if (string.IsNullOrEmpty(targetLangId))
					{
						continue;
					}

					string value = string.Empty;

					// A row shorter than the first row leaves its trailing cells empty. For
					// example, with first-row values ["a","b","c"] and a row of ["x"], columns b
					// and c take the fallback path.
					if (valueI < values.Length)
					{
						value = values[valueI];
					}


					if (string.IsNullOrEmpty(value)) //if localization not found
					{
						if (Const.IS_EDITOR)
						{
							stringBuilder.AppendFormat("'{0}' | '{1}'", localizeId, targetLangId)
										 .AppendLine();
						}

						if (valueI < langDefaultIds.Length)
						{
							value = langDefaultIds[valueI];
						}

						if (string.IsNullOrEmpty(value))
						{
							value = langIds[valueI];
							if (string.IsNullOrEmpty(value))
							{
								value = "[VALUE]";
							}
						}
					}

					// Add throws ArgumentException when the first row repeats a column name.
					targetLangDictionary.Add(targetLangId, value);
				}

				// Add throws ArgumentException when two rows share a key.
				localizationDictionary.Add(localizeId, targetLangDictionary);
			}

			if (Const.IS_EDITOR)
			{
				bool hasLogs = stringBuilder.Length > 0;
				stringBuilder.Insert(0, "Localization report." + Environment.NewLine);
				if (hasLogs)
				{
					// The first newline ends the header line, so the subheading is inserted before
					// it and appears on the line right after "Localization report.", ahead of the
					// gap lines.
					int enterIndex = stringBuilder.ToString()
												  .IndexOf(Environment.NewLine);
					stringBuilder.Insert(enterIndex, Environment.NewLine + "Not founded id's values ('langId' | 'id'):");
					stringBuilder.AppendLine("-------------");
					Debug.LogWarning(stringBuilder);
				}
				else
				{
					stringBuilder.AppendLine("SUCCESS! (all id's is founded)");
					Debug.Log(stringBuilder);
				}
			}

			return localizationDictionary;
		}
	}
}
