using System;

namespace Belsavel.Core
{
    /// <summary>
    /// Documents the value the server uses when it leaves a field out; it changes nothing on the
    /// client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class S8ServerDefaultValueAttribute : Attribute
    {
        public S8ServerDefaultValueAttribute(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
