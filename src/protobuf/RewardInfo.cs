/*
 * A protobuf-net contract for one reward entry. It holds two required ints, which are always
 * written even when 0, and an extension object that keeps undeclared fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protobuf
{
    /// <summary>
    /// One reward: the item's config id and how many were given.
    /// </summary>
    [Serializable, ProtoContract(Name = @"RewardInfo")]
    public class RewardInfo : IExtensible
    {
        public RewardInfo() { }

        private int _config_id;
        [ProtoMember(1, IsRequired = true, Name = @"config_id", DataFormat = DataFormat.TwosComplement)]
        public int config_id
        {
            get { return _config_id; }
            set { _config_id = value; }
        }

        private int _count;
        /// <summary>
        /// TwosComplement is a plain varint, so count 1 costs one byte (10 01), but a negative
        /// count would take ten.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
