using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Social
{
    /// <summary>
    /// A kind of request between friends (gifts, asks for help): how many the user may make a day
    /// and how many made so far.
    /// </summary>
    [ProtoContract]
    public class AppRequestInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int maxLimit;

        [ProtoMember(2)]
        public int currentAmount;
    }
}
