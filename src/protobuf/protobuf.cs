/*
 * Data contracts for protobuf-net messages about a wheel. There is an item with an id and string
 * params, a state and progress reply, a request for items by type, an item list reply, a
 * field-less result request, and a result reply. Each property is mapped to a field number by
 * ProtoMember. Each class keeps unknown fields in its extension object. Optional ints use a
 * nullable backing field with a Specified property, so an absent value is not written.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace protobuf
{
[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"PBWheelItem")]
public class PBWheelItem : ProtoBuf.IExtensible
{
    /// <summary>
    /// The list is read-only. protobuf-net fills it by adding to this existing list, because the
    /// property has no setter.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _params = new global::System.Collections.Generic.List<string>();

    private int _id;
    /// <summary>
    /// Field 1 is required and written as a plain varint. Under TwosComplement, a negative id takes
    /// ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Field 4 is a repeated string.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name = @"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> @params
    {
        get { return _params; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Creates the extension store only when createIfMissing is true, and keeps it in
    /// extensionObject.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}
[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"AckWheelInfo")]
public class AckWheelInfo : ProtoBuf.IExtensible
{
    private int _op_state;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"op_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int op_state
    {
        get { return _op_state; }
        set { _op_state = value; }
    }
    private int _progress;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int progress
    {
        get { return _progress; }
        set { _progress = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"ReqWheelItems")]
public class ReqWheelItems : ProtoBuf.IExtensible
{

    private int _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
        get { return _type; }
        set { _type = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"AckWheelItems")]
public class AckWheelItems : ProtoBuf.IExtensible
{
    /// <summary>
    /// Each PBWheelItem in this list is written as a nested, length-delimited message on field 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PBWheelItem> _items = new global::System.Collections.Generic.List<PBWheelItem>();

    private int _code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int code
    {
        get { return _code; }
        set { _code = value; }
    }

    [global::ProtoBuf.ProtoMember(2, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PBWheelItem> items
    {
        get { return _items; }
    }

    /// <summary>
    /// A null value means field 3 was absent from the message.
    /// </summary>
    private int? _result;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int? result
    {
        get { return _result; }
        set { _result = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool resultSpecified
    {
        get { return _result != null; }
        // Setting false while a value exists clears it to null. Setting true while the value is
        // null assigns this.result, which is null, so it stays null. Any other case leaves the
        // value unchanged.
        set { if (value == (_result == null)) _result = value ? this.result : default(int?); }
    }
    /// <summary>
    /// protobuf-net finds ShouldSerializeresult and Resetresult by naming convention. It uses them
    /// to decide whether to write field 3 and to clear it.
    /// </summary>
    private bool ShouldSerializeresult() => resultSpecified;
    private void Resetresult() => resultSpecified = false;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"ReqWheelResult")]
public class ReqWheelResult : ProtoBuf.IExtensible
{
    /// <summary>
    /// This message declares no fields, so its encoded form is empty.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable]
[global::ProtoBuf.ProtoContract(Name = @"AckWheelResult")]
public class AckWheelResult : ProtoBuf.IExtensible
{
    private readonly global::System.Collections.Generic.List<string> _params = new global::System.Collections.Generic.List<string>();

    private int _code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int code
    {
        get { return _code; }
        set { _code = value; }
    }

    private int? _result;
    /// <summary>
    /// Optional field 3, handled with the same nullable and Specified pattern as
    /// AckWheelItems.result.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int? result
    {
        get { return _result; }
        set { _result = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool resultSpecified
    {
        get { return _result != null; }
        set { if (value == (_result == null)) _result = value ? this.result : default(int?); }
    }
    private bool ShouldSerializeresult() => resultSpecified;
    private void Resetresult() => resultSpecified = false;

    [global::ProtoBuf.ProtoMember(4, Name = @"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> @params
    {
        get { return _params; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
