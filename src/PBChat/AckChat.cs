/*
 * Defines protobuf-net message contracts for chat. ChatInfo holds chater, content and an optional
 * sendTime. ReqChat carries content, channel and recvId, and any of the three may be absent.
 * AckChat returns a channel number with a list of ChatInfo entries. Each optional member keeps
 * null in its backing field to mean unset, exposes a *Specified flag computed from that null
 * check, and has ShouldSerialize/Reset methods that defer to the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace PBChat
{
    [Serializable, ProtoContract(Name = @"ChatInfo")]
    public partial class ChatInfo : IExtensible
    {
        private string _chater;
        private string _content;
        private string _sendTime;
        private IExtension extensionObject;

        public ChatInfo() { }

        /// <summary>
        /// The tag number, not the property name, identifies each value on the wire, so changing it
        /// breaks exchange with whatever reads or writes this message.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"chater", DataFormat = DataFormat.Default)]
        public string chater
        {
            get { return _chater; }
            set { _chater = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"content", DataFormat = DataFormat.Default)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"sendTime", DataFormat = DataFormat.Default)]
        public string sendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool sendTimeSpecified
        {
            get { return this._sendTime != null; }
            // Acts only when the requested state differs from the current one: false clears the
            // value, while true on an empty field writes back the current null, so a value appears
            // only by assigning sendTime itself.
            set { if (value == (this._sendTime == null)) this._sendTime = value ? this.sendTime : (string)null; }
        }

        /// <summary>
        /// These methods follow the by-name ShouldSerialize/Reset pattern and both route through
        /// sendTimeSpecified, so null is the single signal for absent.
        /// </summary>
        private bool ShouldSerializesendTime() { return this.sendTimeSpecified; }
        private void ResetsendTime() { this.sendTimeSpecified = false; }

        /// <summary>
        /// Gives protobuf-net storage for fields the contract does not declare;
        /// Extensible.GetExtensionObject creates it in extensionObject only when createIfMissing is
        /// true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"ReqChat")]
    public partial class ReqChat : IExtensible
    {
        private string _content;
        /// <summary>
        /// Nullable ints start as null, so channel and recvId stay unspecified until assigned, and
        /// 0 counts as a real value distinct from absent.
        /// </summary>
        private int? _channel = null;
        private int? _recvId = null;
        private IExtension extensionObject;

        public ReqChat() { }

        [ProtoMember(1, IsRequired = false, Name = @"content", DataFormat = DataFormat.Default)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool contentSpecified
        {
            get { return this._content != null; }
            set { if (value == (this._content == null)) this._content = value ? this.content : (string)null; }
        }

        private bool ShouldSerializecontent() { return this.contentSpecified; }
        private void Resetcontent() { this.contentSpecified = false; }

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so -1 takes ten bytes while values
        /// below 128 take one.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"channel", DataFormat = DataFormat.TwosComplement)]
        public int? channel
        {
            get { return _channel; }
            set { _channel = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool channelSpecified
        {
            get { return this._channel != null; }
            set { if (value == (this._channel == null)) this._channel = value ? this.channel : (int?)null; }
        }

        private bool ShouldSerializechannel() { return this.channelSpecified; }
        private void Resetchannel() { this.channelSpecified = false; }

        [ProtoMember(3, IsRequired = false, Name = @"recvId", DataFormat = DataFormat.TwosComplement)]
        public int? recvId
        {
            get { return _recvId; }
            set { _recvId = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public bool recvIdSpecified
        {
            get { return this._recvId != null; }
            set { if (value == (this._recvId == null)) this._recvId = value ? this.recvId : (int?)null; }
        }

        private bool ShouldSerializerecvId() { return this.recvIdSpecified; }
        private void ResetrecvId() { this.recvIdSpecified = false; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"AckChat")]
    public partial class AckChat : IExtensible
    {
        /// <summary>
        /// Created once and exposed without a setter, so deserialization and callers add to this
        /// instance rather than replacing it; an empty list writes no chats entries.
        /// </summary>
        private readonly List<ChatInfo> _chats = new List<ChatInfo>();

        private int _channel;

        private IExtension extensionObject;

        public AckChat() { }

        [ProtoMember(1, IsRequired = true, Name = @"channel", DataFormat = DataFormat.TwosComplement)]
        public int channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        [ProtoMember(2, Name = @"chats", DataFormat = DataFormat.Default)]
        public List<ChatInfo> chats
        {
            get { return _chats; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
