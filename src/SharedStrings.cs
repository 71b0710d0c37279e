/*
 * Adds three localized strings to the AppKit shared set; each property calls S.Get again on every
 * read.
 */
namespace TELTATRO.CatapultImportUserInterfaceKit
{
    using TELTATRO.AppKit;

    public abstract class SharedStrings : TELTATRO.AppKit.SharedStrings
    {
		public static string MyProjects => S.Get(91, "My Projects");
		public static string LinkGeneratedFiles => S.Get(216, "Link generated files to source files");
		public static string Reimport => S.Get(217, "Reimport");

	}
}
