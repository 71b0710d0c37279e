/*
 * Display names for the seven source formats the import user interface knows; the values are plain
 * text, so they can contain spaces.
 */
namespace TELTATRO.CatapultImportUserInterfaceKit
{
    public static class ImportTypes
    {
        public const string Dita = "DITA";
        public const string Frame = "FrameMaker";
        public const string Word = "MS Word";
        public const string Html = "HTML";
        public const string Excel = "MS Excel";
        public const string Confluence = "Confluence";
        public const string Markdown = "Markdown";
    }
}
