/*
 * Declares two native entry points in Importing.dll as static P/Invoke methods: one converts a
 * file into a package construct, and one hands the library a password list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace AutoMate.BPAServer.Migration.v10
{
    public class AmlConversionManager
    {
      /// <summary>
      /// Strings are marshalled as UTF-16, and SetLastError lets callers read the native error code
      /// with Marshal.GetLastWin32Error after a call.
      /// </summary>
      [DllImport("Importing.dll", CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern ConvertTaskResult_t ImportFile(String Filename, ref AutoMate.Constructs.v10.PackageConstruct1000 ConvertedPackage, bool bPromptUserForPassword, ref ArrayList FailedTaskNames);

      [DllImport("Importing.dll", CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern bool SetPasswords(String PasswordList);
    }
}
