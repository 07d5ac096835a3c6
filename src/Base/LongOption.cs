namespace LORVIVIO.Base.OS
{
    /// <summary>A long command line option.</summary>
    public static class LongOption
    {
        /// <summary>Whether the option takes a value.</summary>
        public enum ArgType
        {
            Optional
        }
    }
} // LORVIVIO.Base.OS namespace
