using System.Collections.Generic;
using AutoMate.Constructs.v10;

namespace AutoMate.BPAServer.Migration.v10
{
    /// <summary>
    /// Contract of an export pass: puts the given objects, and what they use, into a package.
    /// </summary>
    public interface IExportManager
    {
        bool ExportConstructs(List<string> ConstructIDs, PackageConstruct1000 thePackage, UserConstruct CurrentUser, int GenerationLevel, ref string RecommendedName, ref string TypeName, ref List<string> NamesOfObjectsNotExported);
    }
}
