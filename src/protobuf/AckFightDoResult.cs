/*
 * Protobuf-net message pairing a required integer code at tag 1 with a repeated list of RewardInfo
 * sub-messages at tag 2. Protobuf-net reads and writes both through the properties below.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckFightDoResult")]
    public class AckFightDoResult : IExtensible
    {
        public AckFightDoResult() { }
        private int _code;

        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// The list is created once and is never replaced. Protobuf-net appends decoded items to
        /// it, and an empty list writes nothing for tag 2.
        /// </summary>
        private readonly List<RewardInfo> _reward = new List<RewardInfo>();

        [ProtoMember(2, Name = @"reward", DataFormat = DataFormat.Default)]
        public List<RewardInfo> reward
        {
            get { return _reward; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
