/*
 * Declares a template list of limited-time spaces and its element message, which has no members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.LimitedTimeSpaces
{
    [ProtoContractTemplate]
    public class LimitedTimeSpaceListMessage : ProtobufList<LimitedTimeSpaceMessage>
    {
    }

    [ProtoContract]
    public class LimitedTimeSpaceMessage : ProtobufMessage
    {
    }
}
