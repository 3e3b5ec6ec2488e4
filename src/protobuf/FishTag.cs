/*
 * Protobuf-net contracts for the fish collection: a bodyless request for the list, a reply holding
 * one FishTagInfo per fish, and a request naming a fish the player has looked at. FishTagInfo
 * mixes required ints, which are always written, with optional red_dot, time and place, which stay
 * null when not sent. Absence is tracked by null alone; the Specified properties can read it or
 * clear it but never set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// Ask for the fish collection (album).
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqFishTagList")]
    public class ReqFishTagList : IExtensible
    {
        /// <summary>
        /// No fields, so the serialized body is zero bytes.
        /// </summary>
        public ReqFishTagList() { }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// One fish of the collection: state 2 means caught, red_dot non-zero means not yet seen.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FishTagInfo")]
    public class FishTagInfo : IExtensible
    {
        public FishTagInfo() { }

        private int _config_id;
        [ProtoMember(1, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        private int _state;
        [ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        private int? _red_dot;
        /// <summary>
        /// A message without field 3 leaves this null. Readers can tell "absent" from 0 only
        /// through red_dotSpecified or HasValue.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"red_dot", DataFormat = DataFormat.TwosComplement)]
        public int? red_dot
        {
            get { return _red_dot; }
            set { _red_dot = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool red_dotSpecified
        {
            get { return _red_dot != null; }
            // Setting false nulls a held red_dot. Setting true while it is null assigns null back,
            // so red_dotSpecified reads true only after red_dot itself is set.
            set { if (value == (_red_dot == null)) _red_dot = value ? this.red_dot : (int?)null; }
        }
        private bool ShouldSerializered_dot() { return red_dotSpecified; }
        private void Resetred_dot() { red_dotSpecified = false; }

        private int _count;
        /// <summary>
        /// Required, so a count of 0 is still sent: tag byte 0x20 (field 4, varint) followed by 00.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        private string _time;
        /// <summary>
        /// A length-prefixed UTF-8 string. Null is left out, while an empty string is written as
        /// tag 0x2A and length 0, so the two stay distinct after decoding.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"time", DataFormat = DataFormat.Default)]
        public string time
        {
            get { return _time; }
            set { _time = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool timeSpecified
        {
            get { return _time != null; }
            // Same clear-only setter as red_dotSpecified: false nulls time, true leaves a null
            // time null.
            set { if (value == (_time == null)) _time = value ? this.time : (string)null; }
        }
        private bool ShouldSerializetime() { return timeSpecified; }
        private void Resettime() { timeSpecified = false; }

        private string _place;
        /// <summary>
        /// Same rule as time, under field 6 (tag byte 0x32).
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"place", DataFormat = DataFormat.Default)]
        public string place
        {
            get { return _place; }
            set { _place = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool placeSpecified
        {
            get { return _place != null; }
            set { if (value == (_place == null)) _place = value ? this.place : (string)null; }
        }
        private bool ShouldSerializeplace() { return placeSpecified; }
        private void Resetplace() { placeSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The fish collection. tags is never null, also before any reply.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckFishTagList")]
    public class AckFishTagList : IExtensible
    {
        public AckFishTagList() { }

        /// <summary>
        /// Readonly list created with the object; decoding appends one FishTagInfo per field-1
        /// entry, keeping the order sent.
        /// </summary>
        private readonly List<FishTagInfo> _tags = new List<FishTagInfo>();
        [ProtoMember(1, Name = @"tags", DataFormat = DataFormat.Default)]
        public List<FishTagInfo> tags
        {
            get { return _tags; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The player has looked at a fish of the collection: clears its red dot. No reply id.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqDetailFishTag")]
    public class ReqDetailFishTag : IExtensible
    {
        public ReqDetailFishTag() { }

        private int _config_id;
        /// <summary>
        /// Required, so even config_id 0 is written, as 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
