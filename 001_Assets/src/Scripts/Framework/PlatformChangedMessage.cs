using UnityEngine;

namespace Renvefen.Framework
{
    //  Sent when the platform changed.
    //
    public struct PlatformChangedMessage : IMessage
    {
        public RuntimePlatform previous;
        public RuntimePlatform platform;
    }
}
