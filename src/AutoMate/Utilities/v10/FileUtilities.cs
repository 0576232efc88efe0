using System.IO;
using System.Linq;
using System.Text;

namespace AutoMate.Utilities.v10
{
    /// <summary>
    /// File name helpers.
    /// </summary>
    public class FileUtilities
    {
        /// <summary>
        /// Characters no file name may hold on Windows, added to the running platform's own list so
        /// a name is safe wherever the file goes.
        /// </summary>
        private static readonly char[] InvalidCharacters = Path.GetInvalidFileNameChars()
            .Concat(new[] { '"', '<', '>', '|', ':', '*', '?', '\\', '/' })
            .Concat(Enumerable.Range(0, 32).Select(code => (char)code))
            .Distinct()
            .ToArray();

        /// <summary>
        /// Returns the name with every character that is not allowed in a file name replaced by '_'.
        /// A null name gives an empty string.
        /// </summary>
        public string PurifyFileName(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder(name.Length);
            foreach (char character in name)
            {
                result.Append(InvalidCharacters.Contains(character) ? '_' : character);
            }
            return result.ToString();
        }
    }
}
