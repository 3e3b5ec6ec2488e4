/*
 * Protobuf-net message with one required integer, code, at tag 1. Because it is required, code is
 * written even when it is zero.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckDisconnect")]
    public class AckDisconnect : IExtensible
    {
        public AckDisconnect() { }
        private int _code;

        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Creates the extension store only when asked. Unknown fields read from the wire are kept
        /// there and written back on re-serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
