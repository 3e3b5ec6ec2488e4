/*
 * Declares protobuf-net wire contracts for tasks. PBTask is a record with a required id and
 * optional integers; AckUpdateTask carries a code, a repeated list of PBTask and two optional
 * integers; and AckGetTaskReward carries a code and a repeated list of RewardInfo. ReqOpenTask,
 * ReqGetTaskReward and ReqFishManReturn declare no fields, ReqUpdateTask carries one required
 * type, and AckFishManReturn only a code. Optional members use the nullable-plus-Specified
 * pattern, and every type keeps unknown wire fields in an extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// All five field numbers are at most 15, so each key fits in one byte. For example, field 5 as
    /// a varint gives key 40 (0x28).
    /// </summary>
    [Serializable, ProtoContract(Name = @"PBTask")]
    public class PBTask : IExtensible
    {

        /// <summary>
        /// Required, so it is written even when 0.
        /// </summary>
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int? _fish_id;
        [ProtoMember(2, IsRequired = false, Name = @"fish_id", DataFormat = DataFormat.TwosComplement)]
        public int? fish_id
        {
            get { return _fish_id; }
            set { _fish_id = value; }
        }
        /// <summary>
        /// Browsable and XmlIgnore keep this flag out of designers and XML output. protobuf-net
        /// reads it only through ShouldSerializefish_id.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool fish_idSpecified
        {
            get { return _fish_id != null; }
            // Only false has an effect, and only on a set value, where it clears the field to
            // null. Setting true on a null value leaves it null.
            set { if (value == (_fish_id == null))_fish_id = value ? this.fish_id : (int?)null; }
        }
        private bool ShouldSerializefish_id() { return fish_idSpecified; }
        private void Resetfish_id() { fish_idSpecified = false; }

        private int? _fish_num;
        [ProtoMember(3, IsRequired = false, Name = @"fish_num", DataFormat = DataFormat.TwosComplement)]
        public int? fish_num
        {
            get { return _fish_num; }
            set { _fish_num = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool fish_numSpecified
        {
            get { return _fish_num != null; }
            set { if (value == (_fish_num == null))_fish_num = value ? this.fish_num : (int?)null; }
        }
        private bool ShouldSerializefish_num() { return fish_numSpecified; }
        private void Resetfish_num() { fish_numSpecified = false; }

        private int? _sold_num;
        [ProtoMember(4, IsRequired = false, Name = @"sold_num", DataFormat = DataFormat.TwosComplement)]
        public int? sold_num
        {
            get { return _sold_num; }
            set { _sold_num = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool sold_numSpecified
        {
            get { return _sold_num != null; }
            set { if (value == (_sold_num == null))_sold_num = value ? this.sold_num : (int?)null; }
        }
        private bool ShouldSerializesold_num() { return sold_numSpecified; }
        private void Resetsold_num() { sold_numSpecified = false; }

        private int? _price;
        /// <summary>
        /// A value of 0 is still written, since only null suppresses it. A negative value takes ten
        /// bytes as a sign-extended varint.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"price", DataFormat = DataFormat.TwosComplement)]
        public int? price
        {
            get { return _price; }
            set { _price = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool priceSpecified
        {
            get { return _price != null; }
            set { if (value == (_price == null))_price = value ? this.price : (int?)null; }
        }
        private bool ShouldSerializeprice() { return priceSpecified; }
        private void Resetprice() { priceSpecified = false; }

        /// <summary>
        /// Unknown fields read into a task are kept here and written back when that task is
        /// serialized again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckUpdateTask")]
    public class AckUpdateTask : IExtensible
    {
        private int _code;
        /// <summary>
        /// Required and written even when 0. Its values are not interpreted anywhere in this file.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Getter-only and initialised inline, so the list is never null. protobuf-net fills it by
        /// adding to this existing instance instead of replacing it, and writes nothing for it when
        /// it is empty.
        /// </summary>
        private readonly List<PBTask> _task_list = new List<PBTask>();
        /// <summary>
        /// Each PBTask is written as its own field 2 entry with a length prefix. Three tasks
        /// therefore produce three separate key-length-body groups, in list order.
        /// </summary>
        [ProtoMember(2, Name = @"task_list", DataFormat = DataFormat.Default)]
        public List<PBTask> task_list
        {
            get { return _task_list; }
        }

        private int? _return_time;
        /// <summary>
        /// This optional time value is only sent when non-null; as a varint, a value above 2^28
        /// takes five bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"return_time", DataFormat = DataFormat.TwosComplement)]
        public int? return_time
        {
            get { return _return_time; }
            set { _return_time = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool return_timeSpecified
        {
            get { return _return_time != null; }
            set { if (value == (_return_time == null))_return_time = value ? this.return_time : (int?)null; }
        }
        private bool ShouldSerializereturn_time() { return return_timeSpecified; }
        private void Resetreturn_time() { return_timeSpecified = false; }

        private int? _state;
        [ProtoMember(4, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int? state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool stateSpecified
        {
            get { return _state != null; }
            set { if (value == (_state == null))_state = value ? this.state : (int?)null; }
        }
        private bool ShouldSerializestate() { return stateSpecified; }
        private void Resetstate() { stateSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// This type has no members, so serializing a fresh instance produces zero bytes. Only fields
    /// held in the extension object could make the output non-empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqOpenTask")]
    public class ReqOpenTask : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ReqUpdateTask")]
    public class ReqUpdateTask : IExtensible
    {
        private int _type;
        /// <summary>
        /// Required, so it is always written; type 0 is still sent as the two bytes 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// This is also an empty message; it serializes to no bytes unless unknown fields were
    /// captured.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqGetTaskReward")]
    public class ReqGetTaskReward : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckGetTaskReward")]
    public class AckGetTaskReward : IExtensible
    {

        private int _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// This follows the same getter-only list rule as task_list. Each RewardInfo item is
        /// written as a separate embedded message under field 2, and an empty list writes nothing.
        /// </summary>
        private readonly List<RewardInfo> _rewards = new List<RewardInfo>();
        [ProtoMember(2, Name = @"rewards", DataFormat = DataFormat.Default)]
        public List<RewardInfo> rewards
        {
            get { return _rewards; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// This is another field-less message. An instance is distinguished only by which type the
    /// receiver deserializes it as.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqFishManReturn")]
    public class ReqFishManReturn : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckFishManReturn")]
    public class AckFishManReturn : IExtensible
    {
        private int _code;
        /// <summary>
        /// This is the only member, so a code of 0 makes the whole message 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
