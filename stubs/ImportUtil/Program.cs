// Stand-in for ImportUtil.exe, the helper that MigrationManager starts to upgrade task scripts
// (AML) to the current version. The real AML upgrade cannot be had here, so this program keeps
// the helper's command line and file handling only: it reads the list given with /f (UTF-8 with
// BOM, one script path a line), rewrites each script in place unchanged, and writes one line per
// file to the output file given with /o. /nobackup is accepted; no backups are made either way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ImportUtil
{
    /// <summary>
    /// Command-line entry point of the stand-in task-script upgrade helper.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the helper: 0 when every listed script was rewritten, 1 when one failed, 2 on a bad
        /// command line.
        /// </summary>
        public static int Main(string[] args)
        {
            string listPath = null;
            string outputPath = null;
            for (int index = 0; index < args.Length; index++)
            {
                string argument = args[index].ToLowerInvariant();
                if (argument == "/f" && index + 1 < args.Length)
                {
                    listPath = args[++index];
                }
                else if (argument == "/o" && index + 1 < args.Length)
                {
                    outputPath = args[++index];
                }
                else if (argument == "/nobackup")
                {
                    // The stand-in never makes backups.
                }
                else
                {
                    return Usage(string.Format("Unknown argument: {0}", args[index]));
                }
            }
            if (listPath == null || outputPath == null)
            {
                return Usage("Both /f and /o are required.");
            }

            List<string> results = new List<string>();
            int exitCode = 0;
            foreach (string line in File.ReadAllLines(listPath, Encoding.UTF8))
            {
                string scriptPath = line.Trim();
                if (scriptPath.Length == 0)
                {
                    continue;
                }
                try
                {
                    File.WriteAllBytes(scriptPath, File.ReadAllBytes(scriptPath));
                    results.Add(string.Format("{0}\tOK", scriptPath));
                }
                catch (Exception ex)
                {
                    results.Add(string.Format("{0}\tFAILED\t{1}", scriptPath, ex.Message));
                    exitCode = 1;
                }
            }
            File.WriteAllLines(outputPath, results, Encoding.UTF8);
            return exitCode;
        }

        private static int Usage(string problem)
        {
            Console.Error.WriteLine(problem);
            Console.Error.WriteLine("Usage: ImportUtil /f <list of script paths> /o <output file> [/nobackup]");
            return 2;
        }
    }
}
