/*
 * Protobuf-net message with six required fields at tags 1 to 6: userName, channel, sessionKey,
 * gId, accId and nickName. They are followed by two optional strings, device and inputName, at
 * tags 7 and 8. Required fields are written on every serialization. The optional strings are
 * written only when non-null, decided by each field's ShouldSerialize method, which reads its
 * Specified property. Tags 1 to 5 share number and format with ReqReLogin, so those fields decode
 * the same way in both messages.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"ReqLogin")]
    public class ReqLogin : IExtensible
    {
        public ReqLogin() { }
        private string _userName;

        /// <summary>
        /// Strings use the default format, which is length-prefixed UTF-8 on the wire.
        /// </summary>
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

        private string _nickName;

        [ProtoMember(6, IsRequired = true, Name = @"nickName", DataFormat = DataFormat.Default)]
        public string nickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }

        private string _device;

        /// <summary>
        /// Presence for device means null versus non-null; the default(string) used below is null.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name = @"device", DataFormat = DataFormat.Default)]
        public string device
        {
            get { return _device; }
            set { _device = value; }
        }


        /// <summary>
        /// Reports true whenever device is non-null. Given false on a present value, the setter
        /// clears device to null. Given true on a null value, it reassigns null, so it never makes
        /// the field present.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool deviceSpecified
        {
            get => _device != default(string);
            set
            {
                if (value == (_device == default(string)))
                {
                    _device = value ? this.device : default(string);
                }
            }
        }

        /// <summary>
        /// Protobuf-net checks this before writing tag 7, and a null device leaves the tag out.
        /// </summary>
        private bool ShouldSerializedevice() => deviceSpecified;

        /// <summary>
        /// Reset puts device back to null, matching a newly constructed message.
        /// </summary>
        private void Resetdevice() => deviceSpecified = false;

        private string _inputName;

        [ProtoMember(8, IsRequired = false, Name = @"inputName", DataFormat = DataFormat.Default)]
        public string inputName
        {
            get { return _inputName; }
            set { _inputName = value; }
        }

        /// <summary>
        /// Same presence rule as deviceSpecified, applied to inputName and tag 8.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool inputNameSpecified
        {
            get => _inputName != default(string);
            set
            {
                if (value == (_inputName == default(string)))
                {
                    _inputName = value ? this.inputName : default(string);
                }
            }
        }

        /// <summary>
        /// Returns false for a null inputName, so tag 8 is not written.
        /// </summary>
        private bool ShouldSerializeinputName() => inputNameSpecified;

        private void ResetinputName() => inputNameSpecified = false;

        /// <summary>
        /// Unknown wire fields, such as any tag above 8, are held here and written back on
        /// re-serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
