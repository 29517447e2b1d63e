/*
 * Declares two protobuf dictionary messages, each mapping string keys to long values.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.UserStat
{
    [ProtoContractTemplate]
    public class SharedUserStatDictionaryMessage : ProtobufDictionary<string, long>
    {
    }

    [ProtoContractTemplate]
    public class UserStatSubkeyDictionaryMessage : ProtobufDictionary<string, long>
    {
    }
}
