namespace Renvefen.Framework
{
    using System;

    /// <summary>
    /// Reads options from the command line.
    /// </summary>
    public static class Commandline
    {
        /// <summary>
        /// The default, unless the flag is on the command line: then true, or the
        /// value that follows it ("true"/"false", "1"/"0").
        /// </summary>
        public static bool GetBool(string name, bool defaultValue)
        {
            var args = Environment.GetCommandLineArgs();
            var index = Array.IndexOf(args, name);
            if (index < 0)
            {
                return defaultValue;
            }

            if (index + 1 < args.Length)
            {
                var value = args[index + 1];
                if (value == "0" || string.Equals(value, "false", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
