/*
 * Request and response data for a package import: the request holds package XML strings, a folder
 * ID and conflicts; the response returns packages, conflicts, error text and a result flag.
 */
namespace AutoMate.BPAServer.Migration.v10
{
    using AutoMate.Constructs.v10;
    using System.Collections.Generic;

    public class ImportPackagesRequest
    {
        public List<string> PackagesXml = new List<string>();
        public string FolderID = string.Empty;
        public List<ImportConflict> ImportConflicts = new List<ImportConflict>();
        public ConstructType FolderContentsType;
    }

    public class ImportPackagesResponse
    {
        public List<PackageConstruct1000> Packages = new List<PackageConstruct1000>();
        public List<ImportConflict> ImportConflicts = new List<ImportConflict>();
        public string ResponseErrorText = string.Empty;
        /// <summary>
        /// Defaults to true, so a new response reads as successful until code sets it false.
        /// </summary>
        public bool ResponseResult = true;
    }
}
