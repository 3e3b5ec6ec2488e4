/*
 * Protobuf-net contracts for the fishing scene: entering it, refreshing its fish, asking whether
 * the line breaks, and a pushed message with more fish. Replies carry a required int code. Fish
 * come as repeated int lists of sizes. The enter and refresh replies declare the same two fields
 * under the same numbers, so the same bytes decode as either one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// Enter the fishing scene.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqEnterDungeon")]
    public class ReqEnterDungeon : IExtensible
    {
        /// <summary>
        /// No declared fields, so the serialized body is zero bytes and never varies between calls.
        /// </summary>
        public ReqEnterDungeon() { }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqEnterDungeon: the sizes of the fish in the scene, each an index into the
    /// scene's fish templates.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckEnterDungeon")]
    public class AckEnterDungeon : IExtensible
    {
        public AckEnterDungeon() { }

        private int _code;
        /// <summary>
        /// Required, so 0 (ErrorCode.OK) is written too rather than left out: 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private readonly List<int> _fish_size_list = new List<int>();
        /// <summary>
        /// Not packed. Each size goes out with its own tag byte 0x10 (field 2, varint), so [3, 7]
        /// becomes 10 03 10 07. Decoding appends to this readonly list in that order.
        /// </summary>
        [ProtoMember(2, Name = @"fish_size_list", DataFormat = DataFormat.TwosComplement)]
        public List<int> fish_size_list
        {
            get { return _fish_size_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Ask for a new set of fish in the scene.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqRefreshScene")]
    public class ReqRefreshScene : IExtensible
    {
        public ReqRefreshScene() { }

        private int _type;
        /// <summary>
        /// Required varint, written even when 0; with TwosComplement a negative type would take ten
        /// bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqRefreshScene, as AckEnterDungeon.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckRefreshScene")]
    public class AckRefreshScene : IExtensible
    {
        public AckRefreshScene() { }

        private int _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private readonly List<int> _fish_size_list = new List<int>();
        /// <summary>
        /// Same number and format as AckEnterDungeon's list, so the two replies share one wire
        /// layout.
        /// </summary>
        [ProtoMember(2, Name = @"fish_size_list", DataFormat = DataFormat.TwosComplement)]
        public List<int> fish_size_list
        {
            get { return _fish_size_list; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Ask whether the line breaks on a fish of this size.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ReqFightBreak")]
    public class ReqFightBreak : IExtensible
    {
        public ReqFightBreak() { }

        private int _fish_size;
        /// <summary>
        /// Required, so a size of 0 is still written, as 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"fish_size", DataFormat = DataFormat.TwosComplement)]
        public int fish_size
        {
            get { return _fish_size; }
            set { _fish_size = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to ReqFightBreak: result 1 when the line breaks, 0 when it holds.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckFightBreak")]
    public class AckFightBreak : IExtensible
    {
        public AckFightBreak() { }

        private int _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int? _result;
        /// <summary>
        /// Optional: a reply carrying only a code decodes with result null rather than 0, so check
        /// resultSpecified or HasValue before reading it.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int? result
        {
            get { return _result; }
            set { _result = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool resultSpecified
        {
            get { return _result != null; }
            // Setting false nulls a held result. Setting true while it is null assigns null back,
            // so this never makes result present.
            set { if (value == (_result == null)) _result = value ? this.result : (int?)null; }
        }
        private bool ShouldSerializeresult() { return resultSpecified; }
        private void Resetresult() { resultSpecified = false; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Pushed: more fish for the scene, by size.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AckAddFish")]
    public class AckAddFish : IExtensible
    {
        public AckAddFish() { }

        private readonly List<int> _fish_size = new List<int>();
        /// <summary>
        /// Field 1, unpacked: each size carries tag byte 0x08, so [2, 5] arrives as 08 02 08 05.
        /// Every decode adds to this list, which the object owns for its lifetime.
        /// </summary>
        [ProtoMember(1, Name = @"fish_size", DataFormat = DataFormat.TwosComplement)]
        public List<int> fish_size
        {
            get { return _fish_size; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
