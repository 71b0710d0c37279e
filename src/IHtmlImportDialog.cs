/*
 * Contract for an HTML import dialog; unlike the other import dialog interfaces, it exposes no
 * Importer property.
 */
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	public interface IHtmlImportDialog
	{
		CatapultImportHtmlFile ImportDocument { get; set; }
		IUrl TempUrl {get; set;}
		bool ScanSourceFiles();
		UrlList CollectStylesheets();
	}
}
