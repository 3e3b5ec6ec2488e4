/*
 * Declares protobuf-net wire contracts for player state: PBPlayerInfo holds a required integer id
 * plus optional integer, string and float fields, and AckInitPlayerInfo and AckUpdatePlayerInfo
 * each wrap one PBPlayerInfo as field 1. Each optional member uses the same pattern: a nullable
 * backing field, a Specified flag derived from whether that field is null, and
 * ShouldSerialize/Reset methods that protobuf-net finds by name to decide whether to write the
 * field and how to clear it. Fields read from the wire that no member declares are kept in a
 * per-instance extension object, so they are written back when the message is serialized again.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// The contract attribute fixes the message name, so renaming the C# class does not change it.
    /// The binary layout depends on the numbers in each ProtoMember, not on declaration order, so
    /// those numbers must stay unchanged and unused numbers must not be reused for other meanings.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PBPlayerInfo")]
    public class PBPlayerInfo : IExtensible
    {
        private int _id;
        /// <summary>
        /// Required, so protobuf-net writes it even when it is 0. Field 1 with varint wire type
        /// gives the one-byte key 8, so id 0 is sent as 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Null means absent: nothing is written for field 3, and when field 3 is missing on read
        /// the property keeps its initial null instead of becoming 0.
        /// </summary>
        private int? _config_id;
        [ProtoMember(3, IsRequired = false, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int? config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }
        /// <summary>
        /// The flag is derived entirely from the backing field being non-null. It is hidden from
        /// designers and XML serialization, and protobuf-net reaches it only through
        /// ShouldSerializeconfig_id.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool config_idSpecified
        {
            get { return _config_id != null; }
            // The setter acts only when the requested state differs from the current one. Setting
            // false on a set value clears it to null. Setting true on a null value assigns the
            // property's own current value, which is still null, so the field stays unset until a
            // real number is assigned.
            set { if (value == (_config_id == null))_config_id = value ? this.config_id : (int?)null; }
        }
        /// <summary>
        /// protobuf-net calls this by naming convention before writing field 3. Returning false
        /// skips the field entirely, so an explicit 0 is still sent and only null is omitted.
        /// </summary>
        private bool ShouldSerializeconfig_id() { return config_idSpecified; }
        /// <summary>
        /// This follows the Reset naming convention and clears the value to null through the
        /// Specified setter.
        /// </summary>
        private void Resetconfig_id() { config_idSpecified = false; }

        private string _nick_name;
        /// <summary>
        /// DataFormat.Default for a string writes a length prefix followed by UTF-8 bytes, and
        /// field 6 with wire type 2 gives key 50. An empty string is not null, so it is still
        /// written, as 0x32 0x00.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
        public string nick_name
        {
            get { return _nick_name; }
            set { _nick_name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool nick_nameSpecified
        {
            get { return _nick_name != null; }
            set { if (value == (_nick_name == null)) _nick_name = value ? this.nick_name : (string)null; }
        }
        private bool ShouldSerializenick_name() { return nick_nameSpecified; }
        private void Resetnick_name() { nick_nameSpecified = false; }

        private int? _gold;
        /// <summary>
        /// Field 19 needs a two-byte key, because only fields 1 to 15 fit in one byte: 19 shifted
        /// left three bits is 152, which encodes as 0x98 0x01. TwosComplement is a plain varint:
        /// 300 takes two bytes (0xAC 0x02), while any negative value is sign-extended to 64 bits
        /// and takes ten.
        /// </summary>
        [ProtoMember(19, IsRequired = false, Name = @"gold", DataFormat = DataFormat.TwosComplement)]
        public int? gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool goldSpecified
        {
            get { return _gold != null; }
            set { if (value == (_gold == null))_gold = value ? this.gold : (int?)null; }
        }
        private bool ShouldSerializegold() { return goldSpecified; }
        private void Resetgold() { goldSpecified = false; }

        private int? _useFloat;
        /// <summary>
        /// Fields 30, 31 and 32 repeat the optional-int pattern. Protobuf allows gaps between field
        /// numbers, and the gaps cost nothing on the wire.
        /// </summary>
        [ProtoMember(30, IsRequired = false, Name = @"useFloat", DataFormat = DataFormat.TwosComplement)]
        public int? useFloat
        {
            get { return _useFloat; }
            set { _useFloat = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool useFloatSpecified
        {
            get { return _useFloat != null; }
            set { if (value == (_useFloat == null))_useFloat = value ? this.useFloat : (int?)null; }
        }
        private bool ShouldSerializeuseFloat() { return useFloatSpecified; }
        private void ResetuseFloat() { useFloatSpecified = false; }

        private int? _useRod;
        [ProtoMember(31, IsRequired = false, Name = @"useRod", DataFormat = DataFormat.TwosComplement)]
        public int? useRod
        {
            get { return _useRod; }
            set { _useRod = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool useRodSpecified
        {
            get { return _useRod != null; }
            set { if (value == (_useRod == null))_useRod = value ? this.useRod : (int?)null; }
        }
        private bool ShouldSerializeuseRod() { return useRodSpecified; }
        private void ResetuseRod() { useRodSpecified = false; }

        private int? _useLine;
        [ProtoMember(32, IsRequired = false, Name = @"useLine", DataFormat = DataFormat.TwosComplement)]
        public int? useLine
        {
            get { return _useLine; }
            set { _useLine = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool useLineSpecified
        {
            get { return _useLine != null; }
            set { if (value == (_useLine == null))_useLine = value ? this.useLine : (int?)null; }
        }
        private bool ShouldSerializeuseLine() { return useLineSpecified; }
        private void ResetuseLine() { useLineSpecified = false; }

        private int? _failRateDown;
        /// <summary>
        /// As with the other optional ints, a value of 0 is still written, because only null
        /// suppresses the field.
        /// </summary>
        [ProtoMember(40, IsRequired = false, Name = @"failRateDown", DataFormat = DataFormat.TwosComplement)]
        public int? failRateDown
        {
            get { return _failRateDown; }
            set { _failRateDown = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool failRateDownSpecified
        {
            get { return _failRateDown != null; }
            set { if (value == (_failRateDown == null))_failRateDown = value ? this.failRateDown : (int?)null; }
        }
        private bool ShouldSerializefailRateDown() { return failRateDownSpecified; }
        private void ResetfailRateDown() { failRateDownSpecified = false; }

        private int? _ad_sell_count;
        [ProtoMember(50, IsRequired = false, Name = @"ad_sell_count", DataFormat = DataFormat.TwosComplement)]
        public int? ad_sell_count
        {
            get { return _ad_sell_count; }
            set { _ad_sell_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_sell_countSpecified
        {
            get { return _ad_sell_count != null; }
            set { if (value == (_ad_sell_count == null))_ad_sell_count = value ? this.ad_sell_count : (int?)null; }
        }
        private bool ShouldSerializead_sell_count() { return ad_sell_countSpecified; }
        private void Resetad_sell_count() { ad_sell_countSpecified = false; }

        private int? _refresh_scene_count;
        /// <summary>
        /// Field 55 is followed by a float at 56, so the integer and float members alternate in
        /// numbering and each keeps its own wire type.
        /// </summary>
        [ProtoMember(55, IsRequired = false, Name = @"refresh_scene_count", DataFormat = DataFormat.TwosComplement)]
        public int? refresh_scene_count
        {
            get { return _refresh_scene_count; }
            set { _refresh_scene_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool refresh_scene_countSpecified
        {
            get { return _refresh_scene_count != null; }
            set { if (value == (_refresh_scene_count == null))_refresh_scene_count = value ? this.refresh_scene_count : (int?)null; }
        }
        private bool ShouldSerializerefresh_scene_count() { return refresh_scene_countSpecified; }
        private void Resetrefresh_scene_count() { refresh_scene_countSpecified = false; }

        private float? _ad_refresh_scene_cd;
        /// <summary>
        /// FixedSize on a float means wire type 5: the value is always four little-endian IEEE 754
        /// bytes, so 0.5 and 1e30 cost the same. Field 56 gives key 56 × 8 + 5 = 453, encoded as
        /// 0xC5 0x03.
        /// </summary>
        [ProtoMember(56, IsRequired = false, Name = @"ad_refresh_scene_cd", DataFormat = DataFormat.FixedSize)]
        public float? ad_refresh_scene_cd
        {
            get { return _ad_refresh_scene_cd; }
            set { _ad_refresh_scene_cd = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_refresh_scene_cdSpecified
        {
            get { return _ad_refresh_scene_cd != null; }
            // This follows the same rule as the integer flags. The null is cast to float? so that
            // both branches of the conditional share one type.
            set { if (value == (_ad_refresh_scene_cd == null))_ad_refresh_scene_cd = value ? this.ad_refresh_scene_cd : (float?)null; }
        }
        private bool ShouldSerializead_refresh_scene_cd() { return ad_refresh_scene_cdSpecified; }
        private void Resetad_refresh_scene_cd() { ad_refresh_scene_cdSpecified = false; }

        private int? _ad_refresh_task_count;
        /// <summary>
        /// Field 60 returns to varint encoding; it is written whenever non-null, including 0.
        /// </summary>
        [ProtoMember(60, IsRequired = false, Name = @"ad_refresh_task_count", DataFormat = DataFormat.TwosComplement)]
        public int? ad_refresh_task_count
        {
            get { return _ad_refresh_task_count; }
            set { _ad_refresh_task_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_refresh_task_countSpecified
        {
            get { return _ad_refresh_task_count != null; }
            set { if (value == (_ad_refresh_task_count == null))_ad_refresh_task_count = value ? this.ad_refresh_task_count : (int?)null; }
        }
        private bool ShouldSerializead_refresh_task_count() { return ad_refresh_task_countSpecified; }
        private void Resetad_refresh_task_count() { ad_refresh_task_countSpecified = false; }

        private float? _ad_refresh_task_cd;
        /// <summary>
        /// Field 61 is another fixed four-byte float, key 61 × 8 + 5 = 493, so a present value
        /// always costs six bytes in total.
        /// </summary>
        [ProtoMember(61, IsRequired = false, Name = @"ad_refresh_task_cd", DataFormat = DataFormat.FixedSize)]
        public float? ad_refresh_task_cd
        {
            get { return _ad_refresh_task_cd; }
            set { _ad_refresh_task_cd = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_refresh_task_cdSpecified
        {
            get { return _ad_refresh_task_cd != null; }
            set { if (value == (_ad_refresh_task_cd == null))_ad_refresh_task_cd = value ? this.ad_refresh_task_cd : (float?)null; }
        }
        private bool ShouldSerializead_refresh_task_cd() { return ad_refresh_task_cdSpecified; }
        private void Resetad_refresh_task_cd() { ad_refresh_task_cdSpecified = false; }

        private int? _ad_refresh_wheel_count;
        [ProtoMember(65, IsRequired = false, Name = @"ad_refresh_wheel_count", DataFormat = DataFormat.TwosComplement)]
        public int? ad_refresh_wheel_count
        {
            get { return _ad_refresh_wheel_count; }
            set { _ad_refresh_wheel_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_refresh_wheel_countSpecified
        {
            get { return _ad_refresh_wheel_count != null; }
            set { if (value == (_ad_refresh_wheel_count == null))_ad_refresh_wheel_count = value ? this.ad_refresh_wheel_count : (int?)null; }
        }
        private bool ShouldSerializead_refresh_wheel_count() { return ad_refresh_wheel_countSpecified; }
        private void Resetad_refresh_wheel_count() { ad_refresh_wheel_countSpecified = false; }

        private float? _ad_refresh_wheel_cd;
        /// <summary>
        /// A negative float here still takes four bytes, unlike the sign-extended ten-byte varints
        /// used by the int fields.
        /// </summary>
        [ProtoMember(66, IsRequired = false, Name = @"ad_refresh_wheel_cd", DataFormat = DataFormat.FixedSize)]
        public float? ad_refresh_wheel_cd
        {
            get { return _ad_refresh_wheel_cd; }
            set { _ad_refresh_wheel_cd = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_refresh_wheel_cdSpecified
        {
            get { return _ad_refresh_wheel_cd != null; }
            set { if (value == (_ad_refresh_wheel_cd == null))_ad_refresh_wheel_cd = value ? this.ad_refresh_wheel_cd : (float?)null; }
        }
        private bool ShouldSerializead_refresh_wheel_cd() { return ad_refresh_wheel_cdSpecified; }
        private void Resetad_refresh_wheel_cd() { ad_refresh_wheel_cdSpecified = false; }

        private float? _ad_repair_rod_cd;
        /// <summary>
        /// This is the highest field number in the message at 70. New members must take numbers not
        /// already used above.
        /// </summary>
        [ProtoMember(70, IsRequired = false, Name = @"ad_repair_rod_cd", DataFormat = DataFormat.FixedSize)]
        public float? ad_repair_rod_cd
        {
            get { return _ad_repair_rod_cd; }
            set { _ad_repair_rod_cd = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ad_repair_rod_cdSpecified
        {
            get { return _ad_repair_rod_cd != null; }
            set { if (value == (_ad_repair_rod_cd == null))_ad_repair_rod_cd = value ? this.ad_repair_rod_cd : (float?)null; }
        }
        private bool ShouldSerializead_repair_rod_cd() { return ad_repair_rod_cdSpecified; }
        private void Resetad_repair_rod_cd() { ad_repair_rod_cdSpecified = false; }

        /// <summary>
        /// This holds wire fields whose numbers no member here declares. It stays null until
        /// protobuf-net asks for it with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through
        /// IExtensible. The library helper creates the extension lazily, storing it into the ref
        /// field on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps exactly one player record. Its layout is identical to AckUpdatePlayerInfo, so the
    /// bytes alone do not distinguish the two, and the receiver must already know which type to
    /// deserialize.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckInitPlayerInfo")]
    public class AckInitPlayerInfo : IExtensible
    {
        private PBPlayerInfo _playinfo;
        /// <summary>
        /// The player record is embedded as field 1 with wire type 2, so the key byte 0x0A is
        /// followed by a length and the nested PBPlayerInfo bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"playinfo", DataFormat = DataFormat.Default)]
        public PBPlayerInfo playinfo
        {
            get { return _playinfo; }
            set { _playinfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// This has the same single-field layout as AckInitPlayerInfo, but under its own contract name.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckUpdatePlayerInfo")]
    public class AckUpdatePlayerInfo : IExtensible
    {
        private PBPlayerInfo _playinfo;
        [ProtoMember(1, IsRequired = true, Name = @"playinfo", DataFormat = DataFormat.Default)]
        public PBPlayerInfo playinfo
        {
            get { return _playinfo; }
            set { _playinfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
