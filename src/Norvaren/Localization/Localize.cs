/*
 * Static shortcuts that forward lookups and runtime adapter registration to
 * LocalizationManager.Inst.
 */
namespace Norvaren.Localization
{
	public class Localize
	{
		public static string Get(string id)
		{
			return LocalizationManager.Inst.GetTranslate(id);
		}

		public static string Get(string id, params object[] args)
		{
			return LocalizationManager.Inst.GetTranslate(id, args);
		}

		public static LocalizationAdapter AddRuntimeAdapter(LocalizationAdapter adapter)
		{
			return LocalizationManager.Inst.AddRuntimeAdapter(adapter);
		}
	}
}
