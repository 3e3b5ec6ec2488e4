/*
 * Declares protobuf-net contracts for inventory items. Four item records (PropItemInfo,
 * RodItemInfo, LineItemInfo, FloatItemInfo) each carry only required integers. AckUpdateBag and
 * AckUpdateUsed share one layout of four repeated item lists on tags 1 to 4, and AckDelBagItem
 * carries just a list of integer ids. Every list is created with its owner and never replaced, so
 * reading a message fills the existing lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"PropItemInfo")]
    public partial class PropItemInfo : IExtensible
    {
        /// <summary>
        /// id and config_id are independent required fields; nothing here links them, so each must
        /// be set on its own.
        /// </summary>
        private int _id;
        private int _config_id;
        private int _count;
        private IExtension extensionObject;

        public PropItemInfo() { }

        /// <summary>
        /// IsRequired = true makes protobuf-net write the field even when it holds the default 0,
        /// so a zero id still appears on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        /// <summary>
        /// count is a signed TwosComplement int: a negative count such as -1 costs ten bytes, while
        /// a count below 128 costs one.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"RodItemInfo")]
    public partial class RodItemInfo : IExtensible
    {
        /// <summary>
        /// RodItemInfo puts durability on tag 4 and skin_index on tag 5, so its tag layout differs
        /// from LineItemInfo and FloatItemInfo even where the names match.
        /// </summary>
        private int _id;
        private int _config_id;
        private int _level;
        private int _durability;
        private int _skin_index;
        private IExtension extensionObject;

        public RodItemInfo() { }

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"durability", DataFormat = DataFormat.TwosComplement)]
        public int durability
        {
            get { return _durability; }
            set { _durability = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"skin_index", DataFormat = DataFormat.TwosComplement)]
        public int skin_index
        {
            get { return _skin_index; }
            set { _skin_index = value; }
        }

        /// <summary>
        /// Returns the store for fields outside this contract; Extensible.GetExtensionObject
        /// creates it only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"LineItemInfo")]
    public partial class LineItemInfo : IExtensible
    {
        /// <summary>
        /// LineItemInfo and FloatItemInfo have the same four fields on the same tags, but they stay
        /// separate types and fill separate lists of the owning message.
        /// </summary>
        private int _id;
        private int _config_id;
        private int _level;
        private int _skin_index;
        private IExtension extensionObject;

        public LineItemInfo() { }

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"skin_index", DataFormat = DataFormat.TwosComplement)]
        public int skin_index
        {
            get { return _skin_index; }
            set { _skin_index = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"FloatItemInfo")]
    public partial class FloatItemInfo : IExtensible
    {
        private int _id;
        private int _config_id;
        private int _level;
        private int _skin_index;
        private IExtension extensionObject;

        public FloatItemInfo() { }

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"skin_index", DataFormat = DataFormat.TwosComplement)]
        public int skin_index
        {
            get { return _skin_index; }
            set { _skin_index = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckUpdateBag")]
    public partial class AckUpdateBag : IExtensible
    {
        /// <summary>
        /// Because these lists are readonly behind getter-only properties, the deserializer appends
        /// into these instances, and entries from earlier use of the same object remain unless
        /// cleared.
        /// </summary>
        private readonly List<PropItemInfo> _props = new List<PropItemInfo>();

        private readonly List<RodItemInfo> _rods = new List<RodItemInfo>();

        private readonly List<LineItemInfo> _lines = new List<LineItemInfo>();

        private readonly List<FloatItemInfo> _floats = new List<FloatItemInfo>();

        private IExtension extensionObject;

        public AckUpdateBag() { }

        /// <summary>
        /// Each PropItemInfo is written as its own length-delimited submessage under tag 1; an
        /// empty list writes nothing and reads back as an empty list rather than null.
        /// </summary>
        [ProtoMember(1, Name = @"props", DataFormat = DataFormat.Default)]
        public List<PropItemInfo> props
        {
            get { return _props; }
        }

        [ProtoMember(2, Name = @"rods", DataFormat = DataFormat.Default)]
        public List<RodItemInfo> rods
        {
            get { return _rods; }
        }

        [ProtoMember(3, Name = @"lines", DataFormat = DataFormat.Default)]
        public List<LineItemInfo> lines
        {
            get { return _lines; }
        }

        [ProtoMember(4, Name = @"floats", DataFormat = DataFormat.Default)]
        public List<FloatItemInfo> floats
        {
            get { return _floats; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckDelBagItem")]
    public partial class AckDelBagItem : IExtensible
    {
        /// <summary>
        /// Packing is not requested, so each id is written under its own tag; order and duplicates
        /// are kept as given.
        /// </summary>
        private readonly List<int> _itemIds = new List<int>();

        private IExtension extensionObject;

        public AckDelBagItem() { }

        [ProtoMember(1, Name = @"itemIds", DataFormat = DataFormat.TwosComplement)]
        public List<int> itemIds
        {
            get { return _itemIds; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckUpdateUsed")]
    public partial class AckUpdateUsed : IExtensible
    {
        /// <summary>
        /// Uses the same tags and element types as AckUpdateBag, so the bytes of one parse as the
        /// other; only the type chosen when reading tells them apart.
        /// </summary>
        private readonly List<PropItemInfo> _props = new List<PropItemInfo>();

        private readonly List<RodItemInfo> _rods = new List<RodItemInfo>();

        private readonly List<LineItemInfo> _lines = new List<LineItemInfo>();

        private readonly List<FloatItemInfo> _floats = new List<FloatItemInfo>();

        private IExtension extensionObject;

        public AckUpdateUsed() { }

        [ProtoMember(1, Name = @"props", DataFormat = DataFormat.Default)]
        public List<PropItemInfo> props
        {
            get { return _props; }
        }

        [ProtoMember(2, Name = @"rods", DataFormat = DataFormat.Default)]
        public List<RodItemInfo> rods
        {
            get { return _rods; }
        }

        [ProtoMember(3, Name = @"lines", DataFormat = DataFormat.Default)]
        public List<LineItemInfo> lines
        {
            get { return _lines; }
        }

        [ProtoMember(4, Name = @"floats", DataFormat = DataFormat.Default)]
        public List<FloatItemInfo> floats
        {
            get { return _floats; }
        }

        /// <summary>
        /// As in every class here, this only exposes the unknown-field store and adds nothing to
        /// the message contents.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
