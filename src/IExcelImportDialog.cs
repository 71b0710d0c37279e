/*
 * Contract for an Excel import dialog: import document, importer, temporary URL, source scanning
 * and stylesheet collection.
 */
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	public interface IExcelImportDialog
	{
		CatapultImportExcelFile ImportDocument { get; set; }
		IImporter Importer { get; }
		IUrl TempUrl { get; set; }
		bool ScanSourceFiles();
		UrlList CollectStylesheets();
	}
}
