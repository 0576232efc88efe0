using System;
using System.IO;
using System.Xml.Serialization;

namespace AutoMate.BPAServer.Migration.v9
{
    /// <summary>
    /// Reads version 9 export packages, so the version 10 import can convert them.
    /// </summary>
    public class ImportManager
    {
        /// <summary>
        /// Reads a version 9 package from its XML. Returns null when the XML is not a version 9
        /// package.
        /// </summary>
        public PackageConstruct900 ConvertXmlToPackage(string ExportedPackageXml)
        {
            PackageConstruct900 Result = null;

            try
            {
                XmlSerializer Serializer = new XmlSerializer(typeof(PackageConstruct900));
                using (StringReader Reader = new StringReader(ExportedPackageXml))
                {
                    Result = (PackageConstruct900)Serializer.Deserialize(Reader);
                }
            }
            catch (Exception) { }

            return Result;
        }
    }
}
