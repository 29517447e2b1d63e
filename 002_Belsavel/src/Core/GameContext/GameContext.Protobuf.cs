using System.Collections.Generic;
using System.Linq;
using Belsavel.PerformanceTracking;
using ProtoBuf;
using UnityEngine;
using PatchData = System.Collections.Generic.Dictionary<string, object>;

namespace Belsavel.Core.GameContext
{
    using Belsavel.Core.Protobuf;
    using Belsavel.Core.Global;
    
    /// <summary>
    /// Version context from the server. After deserialization it is frozen: the three property
    /// setters throw, except while a patch or a new deserialization is being applied.
    /// </summary>
    [System.Serializable]
    [ProtoContract]
    public class GameContextMessage : ProtobufMessage
    {
        #region SystemDataVersion
        [SerializeField]
        private string _systemDataVersion;
        /// <summary>
        /// protobuf-net writes through this setter, so each value it reads passes through
        /// setProperty and is recorded in DeserializedProperties.
        /// </summary>
        [ProtoMember(1, Name="systemDataVersion")]
        public string SystemDataVersion
        {
            get
            {
                return _systemDataVersion;
            }
            set
            {
                setProperty("SystemDataVersion", () => _systemDataVersion = value, value);
            }
        }
        #endregion

        #region Content Data information
        /// <summary>
        /// These two fields bypass setProperty, so they are neither locked by freezing nor
        /// recorded.
        /// </summary>
        [ProtoMember(2)]
        public string contentCdnVersion;
        [ProtoMember(3)]
        public string cdnVersion;
        #endregion

        #region ChangeEventsVersion
        [SerializeField]
        private uint _changeEventVersion;
        
        /// <summary>
        /// With DefaultValue(0), protobuf-net does not write a zero version. On reading, the setter
        /// is then not called, so no entry is recorded for it.
        /// </summary>
        [ProtoMember(4, Name="changeEventVersion")]
        [System.ComponentModel.DefaultValue(0)]
        public uint ChangeEventVersion
        {
            get
            {
                return _changeEventVersion;
            }
            set
            {
                setProperty("ChangeEventVersion", () => _changeEventVersion = value, value);
            }
        }
        #endregion

        #region SystemDataPatchId
        [SerializeField]
        private string _systemDataPatchId;
        [ProtoMember(13, Name = "systemDataPatchId")]
        public string SystemDataPatchId
        {
            get
            {
                return _systemDataPatchId;
            }
            set
            {
                setProperty("SystemDataPatchId", () => _systemDataPatchId = value, value);
            }
        }
        #endregion

        /// <summary>
        /// Deserialized properties. Properties that are deserialized from network data are recorded inside this dictionary.
        /// </summary>
        public Dictionary<string, object> DeserializedProperties { get; private set; }

        /// <summary> Flag to record whether this message has complete server data. </summary>
        private bool _frozen;

        public GameContextMessage()
        {
            DeserializedProperties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Sets the value before recording it, so nothing is recorded if the setter throws. A value
        /// equal to the old one is still recorded.
        /// </summary>
        private void setProperty(string propertyName, System.Action setter, object value)
        {
            if (_frozen)
            {
                throw new System.InvalidOperationException("External modification of GameContext is not allowed.");
            }
            setter();
            DeserializedProperties[propertyName] = value;
        }
        
        [ProtoBeforeDeserialization]
        public void BeforeDeserialization()
        {
            // Clear previous data.
            DeserializedProperties = new Dictionary<string, object>();
            _frozen = false;
        }

        [ProtoAfterDeserialization]
        public void AfterDeserialization()
        {
            // Every message that's parsed through this processor contains full game context.
            _frozen = true;
        }

        protected override void Patch(ProtobufMessage patchMessage)
        {
            // Only temporarily set it to false during patching process so that we are able to modify server data.
            _frozen = false;
            base.Patch(patchMessage);
            _frozen = true;
        }

        /// <summary>
        /// Empties the record without unfreezing; the setters stay locked.
        /// </summary>
        public void ClearDeserializedProperties()
        {
            DeserializedProperties.Clear();
        }
    }
}
