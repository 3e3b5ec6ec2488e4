/*
 * Protobuf-net message with a required integer type and two optional integers, fish_id and box_id,
 * whose presence is tracked by nullability. Each optional field is written only when its
 * ShouldSerialize method sees a non-null value. A receiver can therefore tell a missing id from an
 * id of zero.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckNotifyFish")]
    public class AckNotifyFish : IExtensible
    {
        public AckNotifyFish() { }
        private int _type;

        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int? _fish_id;

        [ProtoMember(2, IsRequired = false, Name = @"fish_id", DataFormat = DataFormat.TwosComplement)]
        public int? fish_id
        {
            get { return _fish_id; }
            set { _fish_id = value; }
        }


        /// <summary>
        /// True exactly when fish_id is non-null. Setting false on a present value clears it.
        /// Setting true on a null value leaves it null, because the setter only reassigns the
        /// current value.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool fish_idSpecified
        {
            get => _fish_id != null;
            set
            {
                if (value == (_fish_id == null))
                {
                    _fish_id = value ? this.fish_id : (int? )null;
                }
            }
        }

        /// <summary>
        /// Protobuf-net checks this before writing tag 2, and a null fish_id means the tag is left
        /// out.
        /// </summary>
        private bool ShouldSerializefish_id() => fish_idSpecified;

        private void Resetfish_id() => fish_idSpecified = false;

        private int? _box_id;

        [ProtoMember(3, IsRequired = false, Name = @"box_id", DataFormat = DataFormat.TwosComplement)]
        public int? box_id
        {
            get { return _box_id; }
            set { _box_id = value; }
        }

        /// <summary>
        /// Mirrors fish_idSpecified for box_id and tag 3, with the same setter behaviour.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool box_idSpecified
        {
            get => _box_id != null;
            set
            {
                if (value == (_box_id == null))
                {
                    _box_id = value ? this.box_id : (int? )null;
                }
            }
        }

        private bool ShouldSerializebox_id() => box_idSpecified;

        /// <summary>
        /// Reset sets box_id back to null, as in a newly constructed message.
        /// </summary>
        private void Resetbox_id() => box_idSpecified = false;

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
