/*
 * Protobuf-net message with three required fields at tags 1 to 3: code, status and time_stamp. All
 * three are required, so protobuf-net writes each one even when it is zero.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckLogin")]
    public class AckLogin : IExtensible
    {
        public AckLogin() { }
        private int _code;

        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int _status;

        [ProtoMember(2, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private long _time_stamp;

        /// <summary>
        /// Held as a 64-bit long and written as a varint, so values beyond the int range survive. A
        /// negative value takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"time_stamp", DataFormat = DataFormat.TwosComplement)]
        public long time_stamp
        {
            get { return _time_stamp; }
            set { _time_stamp = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
