/*
 * File extension constants, one for each of five import formats; Confluence and Markdown from
 * ImportTypes have no entry here.
 */
namespace TELTATRO.CatapultImportUserInterfaceKit
{
    public static class ImportFileExtensions
    {
        public const string Html = "flimphtml";
        public const string Dita = "flimpdita";
        public const string Frame = "flimpfm";
        public const string Word = "flimp";
        public const string Excel = "flimpxls";
    }
}
