/*
 * Declares the scheduled item grant change event, which has no members of its own.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Items.ChangeEvents
{
    [ProtoContract]
    public class GrantScheduledItemChangeEventMessage : ProtobufMessage
    {
    }
}
