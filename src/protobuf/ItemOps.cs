/*
 * Protobuf-net contracts for acting on bag items: repairing a rod, levelling up, changing skin and
 * selling. Each request names the item by id, and each reply holds only a required int code.
 * Required fields are always written, even at 0. The repair request's type is the one optional
 * field, left out when null. The four replies share one single-field layout, so one reply's bytes
 * decode as any of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// Repair a rod. type is left out by the plain repair and set by the choice of payment
    /// (1: after watching an ad).
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqRodRepair")]
    public class ReqRodRepair : IExtensible
    {
        public ReqRodRepair() { }

        private int _id;
        /// <summary>
        /// Required varint under tag byte 0x08. Id 300 needs two seven-bit groups, so it is written
        /// as 08 AC 02.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int? _type;
        /// <summary>
        /// Nullable so the plain repair can leave it out. Null writes nothing, while type 1 adds
        /// bytes 10 01 after the id.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int? type
        {
            get { return _type; }
            set { _type = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool typeSpecified
        {
            get { return _type != null; }
            // Clearing works: false turns type 1 into null. True on a null type leaves it null, so
            // set type itself to send it.
            set { if (value == (_type == null)) _type = value ? this.type : (int?)null; }
        }
        /// <summary>
        /// Named to the ShouldSerialize/Reset convention that protobuf-net and
        /// System.ComponentModel look for; both rest on type being null or not.
        /// </summary>
        private bool ShouldSerializetype() { return typeSpecified; }
        private void Resettype() { typeSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqRodRepair: 0 or a tips-table code.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckRodRepair")]
    public class AckRodRepair : IExtensible
    {
        public AckRodRepair() { }

        private int _code;
        /// <summary>
        /// Required, so a success code 0 still travels as 08 00; compare it with ErrorCode.OK.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Fields this contract does not declare land here and are written back on
        /// re-serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Level up a bag item.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqItemLevelUp")]
    public class ReqItemLevelUp : IExtensible
    {
        public ReqItemLevelUp() { }

        private int _id;
        /// <summary>
        /// Required, written even when 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqItemLevelUp: 0 or a tips-table code.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckItemLevelUp")]
    public class AckItemLevelUp : IExtensible
    {
        public AckItemLevelUp() { }

        private int _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Put another skin on a bag item.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqItemChangeSkin")]
    public class ReqItemChangeSkin : IExtensible
    {
        public ReqItemChangeSkin() { }

        private int _id;
        /// <summary>
        /// Both ids are required, so the message always carries two fields: id under tag 0x08 and
        /// skin_id under 0x10.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _skin_id;
        [ProtoMember(2, IsRequired = true, Name = @"skin_id", DataFormat = DataFormat.TwosComplement)]
        public int skin_id
        {
            get { return _skin_id; }
            set { _skin_id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqItemChangeSkin: 0 or a tips-table code.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckItemChangeSkin")]
    public class AckItemChangeSkin : IExtensible
    {
        public AckItemChangeSkin() { }

        private int _code;
        /// <summary>
        /// Same single required field as AckRodRepair, AckItemLevelUp and AckSellItem, so a handler
        /// reading only code treats these replies alike.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Sell a bag item.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqSellItem")]
    public class ReqSellItem : IExtensible
    {
        public ReqSellItem() { }

        private int _id;
        /// <summary>
        /// Required item id, written even when 0, as 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqSellItem: 0 or a tips-table code.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckSellItem")]
    public class AckSellItem : IExtensible
    {
        public AckSellItem() { }

        private int _code;
        /// <summary>
        /// A missing code field decodes as the int default 0, which equals ErrorCode.OK.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
