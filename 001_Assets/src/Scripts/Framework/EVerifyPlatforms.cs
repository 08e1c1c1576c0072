using System;

namespace Renvefen.Framework
{
    //  Platforms a verification runs for (a mask).
    //
    [Flags]
    public enum EVerifyPlatforms
    {
        /// <summary>
        /// Bit flags, combined with |. ContainsPlatform tests for any overlap.
        /// </summary>
        Desktop = 1 << 0,
        NintendoSwitch = 1 << 1
    }
}
