/*
 * Protobuf-net message with a required integer code and three optional integers: fish_id, new_fish
 * and type. Each optional field is a nullable, so an absent value differs from zero. For each
 * optional field, the Specified property, ShouldSerialize method and Reset method all depend on
 * whether the backing nullable is null. That is how protobuf-net decides whether to write the tag
 * or clear it.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckFightResult")]
    public class AckFightResult : IExtensible
    {
        public AckFightResult() { }
        private int _code;

        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int? _fish_id;

        [ProtoMember(2, IsRequired = false, Name = @"fish_id", DataFormat = DataFormat.TwosComplement)]
        public int? fish_id
        {
            get { return _fish_id; }
            set { _fish_id = value; }
        }


        /// <summary>
        /// Reports true whenever fish_id holds a value. Only setting false while a value is present
        /// changes anything, clearing fish_id to null. Setting true on a null field reassigns null,
        /// so assign fish_id itself to make it present.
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
        /// Protobuf-net calls this before writing tag 2 and skips the tag when it returns false,
        /// for example when fish_id is null.
        /// </summary>
        private bool ShouldSerializefish_id() => fish_idSpecified;

        /// <summary>
        /// Reset clears fish_id to null, the state a new instance starts in.
        /// </summary>
        private void Resetfish_id() => fish_idSpecified = false;

        private int? _new_fish;

        [ProtoMember(3, IsRequired = false, Name = @"new_fish", DataFormat = DataFormat.TwosComplement)]
        public int? new_fish
        {
            get { return _new_fish; }
            set { _new_fish = value; }
        }


        /// <summary>
        /// Follows the same null-based presence rule as fish_idSpecified, applied to new_fish and
        /// tag 3.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool new_fishSpecified
        {
            get => _new_fish != null;
            set
            {
                if (value == (_new_fish == null))
                {
                    _new_fish = value ? this.new_fish : (int? )null;
                }
            }
        }

        private bool ShouldSerializenew_fish() => new_fishSpecified;

        private void Resetnew_fish() => new_fishSpecified = false;

        private int? _type;

        /// <summary>
        /// Tags jump from 3 to 5. A tag-4 field read from the wire binds to no property here and is
        /// kept in the extension object.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int? type
        {
            get { return _type; }
            set { _type = value; }
        }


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
        /// Returns false for a null type, so tag 5 is left out of the output.
        /// </summary>
        private bool ShouldSerializetype() => typeSpecified;

        private void Resettype() => typeSpecified = false;

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
