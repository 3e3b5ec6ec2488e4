/*
 * Protobuf-net message with a required integer fish_size at tag 1 and an optional integer type at
 * tag 2. The type field is a nullable, and whether it is null decides whether tag 2 is written.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"ReqFightResult")]
    public class ReqFightResult : IExtensible
    {
        public ReqFightResult() { }
        private int _fish_size;

        [ProtoMember(1, IsRequired = true, Name = @"fish_size", DataFormat = DataFormat.TwosComplement)]
        public int fish_size
        {
            get { return _fish_size; }
            set { _fish_size = value; }
        }

        private int? _type;

        [ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int? type
        {
            get { return _type; }
            set { _type = value; }
        }


        /// <summary>
        /// True when type has a value. Only assigning false to a present value does anything,
        /// clearing type to null. Assigning true never creates a value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool typeSpecified
        {
            get => _type != null;
            set
            {
                if (value == (_type == null))
                {
                    _type = value ? this.type : (int? )null;
                }
            }
        }

        /// <summary>
        /// Returns false for a null type, so protobuf-net leaves out tag 2 and the reader sees it
        /// unset.
        /// </summary>
        private bool ShouldSerializetype() => typeSpecified;

        /// <summary>
        /// Reset returns type to null, the state a new instance starts in.
        /// </summary>
        private void Resettype() => typeSpecified = false;

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
