/*
 * Protobuf-net message with no fields, so it serializes to zero bytes unless unknown fields have
 * been kept in its extension object.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace protobuf
{
    [Serializable, ProtoContract(Name = @"AckEnterGame")]
    public class AckEnterGame : IExtensible
    {
        public AckEnterGame() { }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) =>
            Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
