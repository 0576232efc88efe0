using System;
using System.IO;
using System.Reflection;

namespace AutoMate.Utilities.v10
{
    /// <summary>
    /// Facts about the running library that the migration needs.
    /// </summary>
    public static class InfoManager
    {
        /// <summary>
        /// Returns the folder of this library's assembly, where the build puts ImportUtil.exe. The
        /// code base is used so a shadow-copied assembly still names its original folder.
        /// </summary>
        public static string GetExePath()
        {
            Assembly assembly = typeof(InfoManager).Assembly;
            Uri codeBase;
            if (Uri.TryCreate(assembly.EscapedCodeBase, UriKind.Absolute, out codeBase) && codeBase.IsFile)
            {
                return Path.GetDirectoryName(codeBase.LocalPath);
            }
            return Path.GetDirectoryName(assembly.Location);
        }

        /// <summary>
        /// Returns the date and time that stands for "never" in run-state fields.
        /// </summary>
        public static DateTime GetMinDateTime()
        {
            return DateTime.MinValue;
        }
    }
}
