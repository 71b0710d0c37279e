/*
 * Localized string lookup by numeric id with a fallback text, delegating to StringManager with
 * this class as the resource scope; one overload takes an explicit language list.
 */
namespace TELTATRO.CatapultImportUserInterfaceKit
{
	internal abstract class S : TELTATRO.CoreKit.StringManager
	{
		public static string Get(int id, string s) { return TELTATRO.CoreKit.StringManager.Get(typeof(S), id, s); }

		public static string Get(TELTATRO.CoreKit.StringList langs, int id, string s)
		{
			return TELTATRO.CoreKit.StringManager.Get(langs, typeof(S), id, s);
		}

		public static string GetSL(int id, string s)
		{
			return TELTATRO.CoreKit.StringManager.GetSL(typeof(S), id, s);
		}
	}
}
