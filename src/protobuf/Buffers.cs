/*
 * Protobuf-net contracts for timed boosts: a request that reports an expired boost or asks for the
 * list, and a reply listing the active boosts. Each list item has an id, an optional remaining
 * time and text parameters. Repeated fields are readonly lists created with the object.
 * protobuf-net adds decoded items into them, so callers read them without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// One active boost: id is a wheel-table id, remain_second counts from when the message
    /// arrived, params fill the description's placeholders.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PBBufferInfo")]
    public class PBBufferInfo : IExtensible
    {
        public PBBufferInfo() { }

        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int? _remain_second;
        /// <summary>
        /// Nullable, so "not sent" (null) stays distinct from a sent 0; null writes nothing.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"remain_second", DataFormat = DataFormat.TwosComplement)]
        public int? remain_second
        {
            get { return _remain_second; }
            set { _remain_second = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool remain_secondSpecified
        {
            get { return _remain_second != null; }
            // Setting false clears a held value to null. Setting true while it is null changes
            // nothing, so this only reports or clears.
            set { if (value == (_remain_second == null)) _remain_second = value ? this.remain_second : (int?)null; }
        }
        private bool ShouldSerializeremain_second() { return remain_secondSpecified; }
        private void Resetremain_second() { remain_secondSpecified = false; }

        private readonly List<string> _params = new List<string>();
        /// <summary>
        /// Repeated strings, each written under its own field-3 tag. Decoding appends them in wire
        /// order, so params[0] is the first value sent.
        /// </summary>
        [ProtoMember(3, Name = @"params", DataFormat = DataFormat.Default)]
        public List<string> @params
        {
            get { return _params; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The active boosts. buffers is never null, also before any reply.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckBuffers")]
    public class AckBuffers : IExtensible
    {
        public AckBuffers() { }

        /// <summary>
        /// Decoding appends each PBBufferInfo here. Merging a second reply into the same object
        /// appends again rather than replacing, so a fresh AckBuffers per reply holds just that
        /// reply's list.
        /// </summary>
        private readonly List<PBBufferInfo> _buffers = new List<PBBufferInfo>();
        [ProtoMember(1, Name = @"buffers", DataFormat = DataFormat.Default)]
        public List<PBBufferInfo> buffers
        {
            get { return _buffers; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A boost ran out (id set). Sent with no id under ReqBuffers to ask for the list.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqBufferTimeout")]
    public class ReqBufferTimeout : IExtensible
    {
        public ReqBufferTimeout() { }

        private int? _id;
        /// <summary>
        /// The list request leaves this null, so nothing is written and the body is zero bytes. An
        /// expired boost sets it: id 3 encodes as 08 03.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int? id
        {
            get { return _id; }
            set { _id = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool idSpecified
        {
            get { return _id != null; }
            set { if (value == (_id == null)) _id = value ? this.id : (int?)null; }
        }
        private bool ShouldSerializeid() { return idSpecified; }
        private void Resetid() { idSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
