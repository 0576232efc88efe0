namespace AutoMate.Utilities.v9
{
    /// <summary>
    /// The older release's string routines that the 9 to 10 conversion still needs.
    /// </summary>
    public static class StringManager
    {
        /// <summary>
        /// Decrypts a value in the unsalted format (the text after the "!ENCRYPTED!" marker). The
        /// older release wrote the same format as v10 reads, so the v10 routine does the work.
        /// </summary>
        public static string DecryptTripleDES(string cipherText)
        {
            return v10.StringManager.DecryptTripleDES(cipherText);
        }
    }
}
