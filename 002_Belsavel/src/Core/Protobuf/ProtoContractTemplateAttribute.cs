using System;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Marks a ProtobufDictionary or ProtobufList subclass whose inherited fields the type model
    /// maps. With dynamicType the values carry their own type, as for object values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ProtoContractTemplateAttribute : Attribute
    {
        public ProtoContractTemplateAttribute()
        {
        }

        public ProtoContractTemplateAttribute(bool dynamicType)
        {
            DynamicType = dynamicType;
        }

        public bool DynamicType { get; private set; }
    }
}
