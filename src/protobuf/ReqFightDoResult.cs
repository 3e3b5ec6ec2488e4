/*
 * Protobuf-net message holding one required integer, type, at tag 1. Protobuf-net writes it on
 * every serialization, even when it is zero.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"ReqFightDoResult")]
    public class ReqFightDoResult : IExtensible
    {
        public ReqFightDoResult() { }
        private int _type;

        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Keeps unknown wire fields so they are written back out on re-serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
