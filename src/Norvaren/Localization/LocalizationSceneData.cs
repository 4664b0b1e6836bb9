/*
 * Declares an empty scene component with no fields or behavior.
 */
using UnityEngine;

namespace Norvaren.Localization
{
	public class LocalizationSceneData : MonoBehaviour
	{
	}
}
