/*
 * Names a protobuf dictionary from int keys to int values and adds no members.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;


namespace Belsavel.ReplayEvent
{
[System.Serializable]
[ProtoContractTemplate]
public class ReplayEventLifetimeLeagueMessage : ProtobufDictionary<int, int>{

}
}
