/*
 * Protobuf error record holding a message text, an integer code and an error type. Each
 * constructor chains to the previous one and sets one more field. Two properties classify the
 * error from those fields.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    using Belsavel.Core.Global;

    [ProtoContract]
    public class ErrorMessage : ProtobufMessage
    {
        public enum ErrorCode
        {
            /// <summary>
            /// IsMaintenanceError compares code with this value: a code of -1999 gives true, and
            /// any other code gives false.
            /// </summary>
            MaintenanceErrorCode = -1999
        }

        public enum ErrorType
        {
            UnknownResponse = 0,
            HTTPError = 1,
            CallResultError = 2
        }

        public ErrorMessage()
        {
        }

        public ErrorMessage(string message)
            : this()
        {
            this.message = message;
        }

        public ErrorMessage(string message, int code) : this(message)
        {
            this.code = code;
        }

        public ErrorMessage(string message, int code, ErrorType errorType) : this(message, code)
        {
            this.errorType = errorType;
        }

        public bool IsConnectionError
        {
            get
            {
                // A default-constructed message has errorType 0 (UnknownResponse), so it also
                // counts as a connection error. Only CallResultError gives false here.
                return errorType == ErrorType.HTTPError ||
                    errorType == ErrorType.UnknownResponse;
            }
        }

        /// <summary>
        /// it's requested that maintenance error code should be not equal to 401 (Unauthorized)
        /// and 403 (Forbidden)
        /// </summary>
        public bool IsMaintenanceError
        {
            get
            {
                return code == (int)ErrorCode.MaintenanceErrorCode;
            }
        }

        [ProtoMember(1)]
        public string message;

        [ProtoMember(2)]
        public int code;

        [ProtoMember(3)]
        public ErrorType errorType;
    }
}
