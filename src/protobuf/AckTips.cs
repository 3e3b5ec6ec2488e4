/*
 * Defines two protobuf-net message contracts. The first is a notice with two optional fields. The
 * second is a red-dot entry with two required ints. An optional field lives in a nullable backing
 * field, where null means "not sent", and its Specified property and ShouldSerialize/Reset methods
 * expose that state to protobuf-net, to property grids and to XML tooling. Each class keeps fields
 * it does not declare in an extension object, so they survive re-serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// Server notice. tips_content, when sent, is shown as it is; otherwise tips_id names a line
    /// of the tips table.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckTips")]
    public class AckTips : IExtensible
    {
        public AckTips() { }

        private int? _tips_id;
        /// <summary>
        /// Written as a plain varint under tag byte 0x08; a null value leaves the field out of the
        /// message.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"tips_id", DataFormat = DataFormat.TwosComplement)]
        public int? tips_id
        {
            get { return _tips_id; }
            set { _tips_id = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool tips_idSpecified
        {
            get { return _tips_id != null; }
            // This setter only clears. Setting false while tips_id is 5 makes it null. Setting
            // true while it is null assigns the null back, so Specified stays false until tips_id
            // itself is set.
            set { if (value == (_tips_id == null)) _tips_id = value ? this.tips_id : (int?)null; }
        }
        /// <summary>
        /// Named to the ShouldSerialize/Reset convention that protobuf-net and
        /// System.ComponentModel look for; both rest only on the field being null or not.
        /// </summary>
        private bool ShouldSerializetips_id() { return tips_idSpecified; }
        private void Resettips_id() { tips_idSpecified = false; }

        private string _tips_content;
        [ProtoMember(2, IsRequired = false, Name = @"tips_content", DataFormat = DataFormat.Default)]
        public string tips_content
        {
            get { return _tips_content; }
            set { _tips_content = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool tips_contentSpecified
        {
            get { return _tips_content != null; }
            set { if (value == (_tips_content == null)) _tips_content = value ? this.tips_content : (string)null; }
        }
        private bool ShouldSerializetips_content() { return tips_contentSpecified; }
        private void Resettips_content() { tips_contentSpecified = false; }

        /// <summary>
        /// Holds fields with tags this contract does not declare; Extensible.GetExtensionObject
        /// creates it on first need when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Red-dot state of one UI entry.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckReddot")]
    public class AckReddot : IExtensible
    {
        public AckReddot() { }

        private int _ui_id;
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it holds 0, so ui_id 0 or state
        /// 0 still goes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ui_id", DataFormat = DataFormat.TwosComplement)]
        public int ui_id
        {
            get { return _ui_id; }
            set { _ui_id = value; }
        }

        private int _state;
        [ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
