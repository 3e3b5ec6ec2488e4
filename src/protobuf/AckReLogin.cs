/*
 * Protobuf-net message returning a required code and a required recvSequenceNo at tags 1 and 2.
 * Both are always written, zero included.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckReLogin")]
    public class AckReLogin : IExtensible
    {
        public AckReLogin() { }
        private int _code;

        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Here recvSequenceNo is at tag 2, not tag 1 as in AckHeart, so the two messages' bytes
        /// are not interchangeable.
        /// </summary>
        private int _recvSequenceNo;

        [ProtoMember(2, IsRequired = true, Name = @"recvSequenceNo", DataFormat = DataFormat.TwosComplement)]
        public int recvSequenceNo
        {
            get { return _recvSequenceNo; }
            set { _recvSequenceNo = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
