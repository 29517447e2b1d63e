using System;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf {
    /// <summary>
    /// The other half of the type model: it builds the serializers of every registered type in a
    /// runtime model, filled in index order so that the runtime model's keys equal the indexes
    /// above, and forwards each keyed call to it. Nested messages come back through this model by
    /// the same key.
    /// </summary>
    public sealed partial class S8ProtobufTypeModel {
        private static readonly System.Collections.Generic.Dictionary<Type, int> knownTypes;

        private static S8ProtobufTypeModel instance;

        /// <summary>
        /// Created on first use, after the static constructor has filled knownTypes.
        /// </summary>
        public static S8ProtobufTypeModel Instance {
            get { return instance ?? (instance = new S8ProtobufTypeModel()); }
        }

        private readonly Action<int, object, ProtoWriter> serialize;
        private readonly Func<int, object, ProtoReader, object> deserialize;

        private S8ProtobufTypeModel() {
            RuntimeTypeModel inner = RuntimeTypeModel.Create();
            inner.AutoCompile = false;
            inner.AutoAddMissingTypes = false;
            foreach (Type type in knownTypes.OrderBy(entry => entry.Value).Select(entry => entry.Key)) {
                var template = (ProtoContractTemplateAttribute)Attribute.GetCustomAttribute(type, typeof(ProtoContractTemplateAttribute));
                MetaType meta = inner.Add(type, template == null);
                if (template != null) {
                    AddTemplateFields(meta, type, template.DynamicType);
                }
                if (!type.IsEnum && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
                    meta.UseConstructor = false;
                }
            }
            int key = 0;
            foreach (MetaType meta in inner.GetTypes()) {
                if (knownTypes[meta.Type] != key++) {
                    throw new InvalidOperationException("Type model keys out of step at " + meta.Type);
                }
            }
            const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
            serialize = (Action<int, object, ProtoWriter>)Delegate.CreateDelegate(typeof(Action<int, object, ProtoWriter>), inner,
                typeof(RuntimeTypeModel).GetMethod("Serialize", hidden, null, new[] { typeof(int), typeof(object), typeof(ProtoWriter) }, null));
            deserialize = (Func<int, object, ProtoReader, object>)Delegate.CreateDelegate(typeof(Func<int, object, ProtoReader, object>), inner,
                typeof(RuntimeTypeModel).GetMethod("Deserialize", hidden, null, new[] { typeof(int), typeof(object), typeof(ProtoReader) }, null));
        }

        /// <summary>
        /// A template inherits its fields and callbacks from ProtobufDictionary or ProtobufList,
        /// which protobuf-net does not read from a base class, so they are mapped here.
        /// </summary>
        private static void AddTemplateFields(MetaType meta, Type type, bool dynamicValues) {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                var member = (ProtoMemberAttribute)Attribute.GetCustomAttribute(field, typeof(ProtoMemberAttribute));
                if (member != null) {
                    meta.AddField(member.Tag, field.Name).DynamicType = dynamicValues && field.Name == "values";
                }
            }
            meta.SetCallbacks(Callback(type, typeof(ProtoBeforeSerializationAttribute)), Callback(type, typeof(ProtoAfterSerializationAttribute)),
                Callback(type, typeof(ProtoBeforeDeserializationAttribute)), Callback(type, typeof(ProtoAfterDeserializationAttribute)));
        }

        private static MethodInfo Callback(Type type, Type attribute) {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(method => method.IsDefined(attribute, true));
        }

        protected override int GetKeyImpl(Type key) {
            int index;
            return knownTypes.TryGetValue(key, out index) ? index : -1;
        }

        protected override void Serialize(int key, object value, ProtoWriter dest) {
            serialize(key, value, dest);
        }

        protected override object Deserialize(int key, object value, ProtoReader source) {
            return deserialize(key, value, source);
        }
    }
}
