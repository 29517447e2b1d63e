/*
 * Declares an int-keyed template map of end-game bundle info messages.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.EndGameBundles
{
    [ProtoContractTemplate]
    public class EndGameBundleDictionaryMessage : ProtobufDictionary<int, EndGameBundleInfoMessage>
    {
    }
}
