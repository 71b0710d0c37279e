/*
 * Contract for a DITA import dialog: the import document, its importer, a temporary URL, source
 * scanning and stylesheet collection.
 */
using TELTATRO.ReplicatedFileSystemKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
    public interface IDitaImportDialog
    {
        CatapultImportDitaFile ImportDocument { get; set; }
		IImporter Importer { get; }
		IUrl TempUrl {get; set;}
		bool ScanSourceFiles();
		UrlList CollectStylesheets();
    }
}
