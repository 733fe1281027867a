namespace StringLookup
{
    /// <summary>The project's string table. Entries are looked up by id; this build gives each id's decimal text.</summary>
    public static class StringTable
    {
        public static string GetString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
