/*
 * Protobuf-net message with six required fields at tags 1 to 6. Tags 1 to 5 (userName, channel,
 * sessionKey, gId and accId) match ReqLogin's first five tags in number and format. Tag 6 here is
 * the integer recvSequenceNo rather than ReqLogin's nickName string. Every field is required, so
 * each is written even at its default value.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"ReqReLogin")]
    public class ReqReLogin : IExtensible
    {
        /// <summary>
        /// Parameterless constructor that protobuf-net uses to build an instance before filling its
        /// fields.
        /// </summary>
        public ReqReLogin() { }
        private string _userName;

        [ProtoMember(1, IsRequired = true, Name = @"userName", DataFormat = DataFormat.Default)]
        public string userName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private int _channel;

        [ProtoMember(2, IsRequired = true, Name = @"channel", DataFormat = DataFormat.TwosComplement)]
        public int channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        private string _sessionKey;

        [ProtoMember(3, IsRequired = true, Name = @"sessionKey", DataFormat = DataFormat.Default)]
        public string sessionKey
        {
            get { return _sessionKey; }
            set { _sessionKey = value; }
        }

        private int _gId;

        [ProtoMember(4, IsRequired = true, Name = @"gId", DataFormat = DataFormat.TwosComplement)]
        public int gId
        {
            get { return _gId; }
            set { _gId = value; }
        }

        private int _accId;

        [ProtoMember(5, IsRequired = true, Name = @"accId", DataFormat = DataFormat.TwosComplement)]
        public int accId
        {
            get { return _accId; }
            set { _accId = value; }
        }

        /// <summary>
        /// Tag 6 is a varint here but a length-prefixed string in ReqLogin, so the two messages'
        /// bytes cannot be read as each other at this tag.
        /// </summary>
        private int _recvSequenceNo;

        [ProtoMember(6, IsRequired = true, Name = @"recvSequenceNo", DataFormat = DataFormat.TwosComplement)]
        public int recvSequenceNo
        {
            get { return _recvSequenceNo; }
            set { _recvSequenceNo = value; }
        }

        /// <summary>
        /// Created lazily to hold unknown fields, so they survive a decode and re-encode.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
