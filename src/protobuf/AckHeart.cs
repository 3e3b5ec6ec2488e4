/*
 * Protobuf-net message with one required integer, recvSequenceNo, at tag 1. Its layout matches
 * ReqHeart's, so the same bytes decode into either type.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckHeart")]
    public class AckHeart : IExtensible
    {
        public AckHeart() { }
        private int _recvSequenceNo;

        [ProtoMember(1, IsRequired = true, Name = @"recvSequenceNo", DataFormat = DataFormat.TwosComplement)]
        public int recvSequenceNo
        {
            get { return _recvSequenceNo; }
            set { _recvSequenceNo = value; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Unknown wire fields are stored here and written back on re-serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
