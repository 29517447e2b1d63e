using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.AppConstants
{
    [ProtoContract]
    public class SharedConstantsMessage : ProtobufMessage
    {
        /// <summary>
        /// Frames per second to run at; 0 lets the device tier decide.
        /// </summary>
        [ProtoMember(1)]
        public int targetFrameRate;

        /// <summary>
        /// The device's asset quality tier (Belsavel.Core.AssetQuality: 0 Low, 1 Medium, 2 High).
        /// </summary>
        [ProtoMember(2)]
        public int deviceTier;

        /// <summary>
        /// Multisample count: 0, 2, 4 or 8.
        /// </summary>
        [ProtoMember(3)]
        public int antiAliasing;

        /// <summary>
        /// Asset names mapped to the names of their variants for the device tier.
        /// </summary>
        [ProtoMember(4)]
        public StringToStringDictionaryMessage qualityTieredAssets;

        /// <summary>
        /// Turns crash reporting off.
        /// </summary>
        [ProtoMember(5)]
        public bool disableBugsnag;
    }
}
