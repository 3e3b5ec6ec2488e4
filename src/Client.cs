/*
 * Keeps one TCP connection to a server and exchanges length-prefixed protobuf messages over it.
 * Each frame is a 4-byte length and then a payload: a 2-byte sequence number, a 2-byte protocol id
 * and a protobuf body, with each header field in reversed BitConverter order. Socket callbacks run
 * off the main thread. RecvThread cuts frames out of msRecv into msgList, and connection events
 * are queued as actions. UpdateNetMessage, called on the main thread, drains both and dispatches
 * each payload to the handler registered for its protocol. Sequenced outgoing payloads stay cached
 * until a heartbeat acknowledgement trims them, and UpdatePing drops the connection after 20
 * seconds without one.
 */
using protobuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class Client
{
    /// <summary>
    /// Backing field for Instance, created on first access.
    /// </summary>
    private static Client _Instance;
    TcpClient client;
    /// <summary>
    /// Size of recvBuffer, so each read hands HandleData at most 2048 bytes; a larger frame is
    /// assembled in msRecv across several reads.
    /// </summary>
    const int MAX_NET_BUFFER_SIZE = 2048;
    /// <summary>
    /// Scratch stream that Send builds one frame in and then empties.
    /// </summary>
    MemoryStream msSend;
    /// <summary>
    /// Accumulates received bytes until whole frames can be cut out; unparsed data lies from
    /// read_pos up to the position where the next read is appended.
    /// </summary>
    MemoryStream msRecv;
    public static Action<string> Logger;
    /// <summary>
    /// Offset in msRecv where parsing resumes on the next HandleData call.
    /// </summary>
    int read_pos = 0;
    /// <summary>
    /// Body length from a header already consumed; nonzero means HandleData is waiting for that
    /// many body bytes and must not read another header.
    /// </summary>
    int package_size = 0;
    /// <summary>
    /// Sequence number of the newest cached outgoing payload; uncached messages reuse it unchanged.
    /// </summary>
    short sequenceNo = 0;
    /// <summary>
    /// Sequence number of the last dispatched payload, echoed to the server in each heartbeat.
    /// </summary>
    public short receivedServerSequenceNo = 0;
    bool _isConnecting = false;
    /// <summary>
    /// Shared by every BeginRead; HandleData copies from it before the next read is started.
    /// </summary>
    byte[] recvBuffer = new byte[MAX_NET_BUFFER_SIZE];
    public static Client Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new Client();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// Result callback of the current BeginConnect, run through the main-thread queue and cleared
    /// by Disconnect.
    /// </summary>
    private event Action<bool> onConnectedToServer;
    public event Action<Client> onDisconnectedFromServer;
    public Client()
    {
        msSend = new MemoryStream();
        msRecv = new MemoryStream();
        // Acknowledgements restart the 20-second silence timer and release confirmed cached
        // payloads. The handler table is static, so constructing another Client replaces this
        // registration with one bound to the new instance.
        RegistCallback<AckHeart>(PBProtocol.PBProtocol.AckHeart, (v) =>
        {
            _recvedPingTimer = 0;
            UpdateCachedPackages(v.recvSequenceNo);
        });
    }

    /// <summary>
    /// Socket callbacks use this so events fire in UpdateNetMessage on the main thread, not on the
    /// I/O thread.
    /// </summary>
    void PushMessageToMain(Action action)
    {
        lock (syncMainMsgList)
        {
            syncMainMsgList.Enqueue(action);
        }
    }
    //queue memory stream  
    void HandleData(int size)
    {
        // Appends the new bytes and cuts as many whole frames as possible. Example: a 10-byte read
        // whose header announces 20 leaves package_size 20 and read_pos 4; a following 14-byte
        // read makes pos 24, the body is read from 4 to 24, and with nothing left the stream
        // rewinds to 0.
        msRecv.Write(recvBuffer, 0, size);
        // pos marks the end of valid data; the stream can be longer from earlier writes, so every
        // bound uses pos rather than Length.
        long pos = msRecv.Position;
        msRecv.Position = read_pos;
        while (msRecv.Position < pos)
        {
            //包头  
            if (package_size == 0 && pos - msRecv.Position >= 4)
            {
                byte[] tempHead = new byte[4];
                msRecv.Read(tempHead, 0, tempHead.Length);
                List<byte> sizeBytesList = new List<byte>(tempHead);
                sizeBytesList.Reverse();
                // Bytes are reversed before BitConverter, matching the prefix order Send writes.
                package_size = BitConverter.ToInt32(sizeBytesList.ToArray(), 0);
                // A negative length means the stream can no longer be framed, so buffered data is
                // dropped and a disconnect is reported.
                if (package_size < 0)
                {
                    package_size = 0;
                    read_pos = 0;
                    msRecv.SetLength(0);
                    msRecv.Position = 0;
                    PushMessageToMain(() =>
                    {
                        onDisconnectedFromServer?.Invoke(this);
                    });
                    return;
                }
            }
            // Either the header is incomplete or the body has not fully arrived; the bytes wait
            // for the next read.
            if (package_size == 0 || pos - msRecv.Position < package_size)//分包  
            {
                break;
            }
            //完整包  
            byte[] tempbytes = new byte[package_size];
            msRecv.Read(tempbytes, 0, tempbytes.Length);
            msgList.Add(tempbytes);

            // Zero lets the next iteration read a new header.
            package_size = 0;
        }
        //设置数据  
        if (msRecv.Position > read_pos)//如果位置大于起始位置  
        {
            //把没读完的数据备份出来  
            int remain = (int)(pos - msRecv.Position);
            // remain counts the bytes of a partial header or body left after the last whole frame.
            if (remain > 0)
            {
                // Compacts only when the consumed bytes outweigh the leftover and the stream
                // exceeds 1000 bytes. For example, pos 1500 with 100 bytes left copies those 100
                // to the start. Otherwise the data stays where it is and read_pos moves past what
                // was parsed.
                if ((pos - remain) > remain && pos > 1000)//备份的数据大于剩余的数据的时候  
                {
                    byte[] remainbytes = new byte[remain];
                    msRecv.Read(remainbytes, 0, remain);
                    msRecv.SetLength(remain);
                    msRecv.Position = 0;
                    // The position now equals remain, where the next read is appended.
                    msRecv.Write(remainbytes, 0, remain);     //备份剩余到流的开始位置  
                    read_pos = 0;
                }
                else //剩余的数据超过备份的时候  
                {
                    read_pos = (int)msRecv.Position;
                    // Returning to pos makes the next Write append after the unparsed bytes.
                    msRecv.Position = pos;
                }
            }
            else//没有剩余直接清除  
            {
                // With nothing left, writing restarts at 0; older bytes past it are ignored
                // because parsing stops at pos.
                read_pos = 0;
                msRecv.Position = 0;
            }
        }
        else
        {
            // Nothing was consumed, e.g. fewer than 4 header bytes have arrived.
            read_pos = (int)msRecv.Position;
            msRecv.Position = pos;
        }
    }
    //connect sucess  
    void ConnectionThread(IAsyncResult ar)
    {
        Client _this = this;
        // A connect that Disconnect abandoned says nothing of the current one.
        if (ar.AsyncState != client)
        {
            return;
        }
        try
        {
            // Throws if the connection failed, sending control to the catch, which reports false.
            _this.client.EndConnect(ar);
            _isConnecting = false;
            //异步回调  
            _this.client.GetStream().BeginRead(_this.recvBuffer, 0, MAX_NET_BUFFER_SIZE, RecvThread, _this.client.GetStream());
            // The lambda reads onConnectedToServer when it runs, so a Disconnect in between
            // silences the result.
            _this.PushMessageToMain(() =>
            {
                _this.onConnectedToServer?.Invoke(true);
            });
        }
        catch (Exception e)
        {
            _isConnecting = false;
            _this.PushMessageToMain(() =>
            {
                _this.onConnectedToServer?.Invoke(false);
            });
            Logger?.Invoke(e.Message);
        }
    }
    //send  
    void SendThread(IAsyncResult ar)
    {
        NetworkStream ns = (NetworkStream)ar.AsyncState;
        try
        {
            // A failed write is reported as a disconnect; the socket is not closed here.
            ns.EndWrite(ar);
        }
        catch (Exception e)
        {
            Logger?.Invoke(e.Message);
            Logger?.Invoke(e.StackTrace);
            PushMessageToMain(() =>
            {
                onDisconnectedFromServer?.Invoke(this);
            });
        }
    }
    //receive  
    void RecvThread(IAsyncResult ar)
    {
        NetworkStream ns = (NetworkStream)ar.AsyncState;
        // Keeps HandleData from running while Disconnect replaces the streams or UpdateNetMessage
        // drains msgList.
        lock (this)
        {
            // A read of a connection that Disconnect already closed says nothing of the current one.
            if (client == null || client.Client != ns.Socket)
            {
                return;
            }
            try
            {
                // Zero bytes means the remote end closed the connection.
                int size = ns.EndRead(ar);
                if (size > 0)
                {
                    try
                    {
                        // Parse errors are only logged, so reading continues on the same
                        // connection.
                        this.HandleData(size);
                    }
                    catch (Exception e)
                    {
                        Logger?.Invoke(e.Message);
                        Logger?.Invoke(e.StackTrace);
                    }
                    // Reading is re-armed only after parsing, because the next read reuses
                    // recvBuffer.
                    ns.BeginRead(recvBuffer, 0, MAX_NET_BUFFER_SIZE, RecvThread, ns);
                }
                else
                {
                    PushMessageToMain(() =>
                    {
                        onDisconnectedFromServer?.Invoke(this);
                    });
                }
            }
            catch (Exception e)
            {
                Logger?.Invoke(e.Message);
                Logger?.Invoke(e.StackTrace);
                PushMessageToMain(() =>
                {
                    onDisconnectedFromServer?.Invoke(this);
                });
            }
        }
    }
    //connect  
    public bool Connect(string ip, int port)
    {
        IPAddress ipAddr = null;
        try
        {
            // An address literal is tried first; if that fails, DNS is asked and the first address
            // it returns is used.
            ipAddr = IPAddress.Parse(ip);
        }
        catch (Exception parseError)
        {
            Logger?.Invoke(parseError.Message);
            try
            {
                ipAddr = Dns.GetHostAddresses(ip)[0];
            }
            catch (Exception e)
            {
                Logger?.Invoke(e.Message);

                return false;
            }
        }
        return Connect(ipAddr, port);
    }

    public bool Connect(byte[] ip, int port)
    {
        IPAddress ipAddr = new IPAddress(ip);
        return Connect(ipAddr, port);
    }

    /// <summary>
    /// Connects synchronously, blocking the caller. Unlike BeginConnect, it reports no result
    /// through onConnectedToServer.
    /// </summary>
    private bool Connect(IPAddress addr, int port)
    {
        IPEndPoint ep = new IPEndPoint(addr, port);
        // Resets the receive state so bytes from an old connection never mix with the new one.
        Disconnect();
        try
        {
            client = new TcpClient(ep.Address.ToString(), port);
        }
        catch (Exception e)
        {
            Logger?.Invoke(e.Message);
            return false;
        }
        client.GetStream().BeginRead(recvBuffer, 0, MAX_NET_BUFFER_SIZE, RecvThread, client.GetStream());
        return true;
    }

    public bool isConnecting
    {
        get
        {
            return _isConnecting;
        }
    }

    public bool isConnected
    {
        get
        {
            // TcpClient.Connected reflects the socket's last operation, so it can stay true after
            // the peer is gone until a read or write fails.
            return client != null && client.Connected;
        }
    }

    public void BeginConnect(string ip, int port, Action<bool> action)
    {
        // Only one pending connect is allowed; an ignored call's action is never invoked.
        if (isConnecting)
        {
            Debug.LogWarning("isConnecting");
            return;
        }
        // Must come before assigning action, because Disconnect clears onConnectedToServer.
        Disconnect();
        this.onConnectedToServer = action;
        _isConnecting = true;
        _pingTimer = 0;
        _recvedPingTimer = 0;
        this.client = new TcpClient();
        this.client.BeginConnect(ip, port, ConnectionThread, this.client);
    }
    //close  
    public void Disconnect()
    {
        if (client == null)
        {
            return;
        }
        // Under the lock, so a receive callback never parses into the streams being replaced.
        lock (this)
        {
            this.onConnectedToServer = null;
            client.Close();
            client = null;

            // Fresh streams and zeroed parse state let the next connection start framing at offset
            // 0.
            msSend = new MemoryStream();
            msRecv = new MemoryStream();
            _isConnecting = false;
            package_size = 0;
            read_pos = 0;
        }
    }

    public void Send(byte[] data)
    {
        // Messages sent while disconnected are dropped, though cached ones stay in cachePackage
        // for SendCachedPackages.
        if (client == null || !client.Connected)
        {
            return;
        }
        lock (this)
        {
            // A 10-byte payload gets the prefix bytes 0 0 0 10 on a little-endian host, the order
            // HandleData reverses back.
            List<byte> sizeBytesList = new List<byte>(BitConverter.GetBytes(data.Length));
            sizeBytesList.Reverse();
            msSend.Write(sizeBytesList.ToArray(), 0, sizeBytesList.Count);
            msSend.Write(data, 0, data.Length);
            long pos = msSend.Position;
            msSend.Position = 0;
            // A new array per call, so resetting msSend below does not disturb the write still in
            // flight.
            byte[] sendBuffer = new byte[pos];
            msSend.Read(sendBuffer, 0, (int)pos);
            client.GetStream().BeginWrite(sendBuffer, 0, (int)pos, this.SendThread, client.GetStream());
            msSend.SetLength(0);
            msSend.Position = 0;
        }
    }
    //数据转换  
    void LogBytes(byte[] bytes)
    {
        // Bytes are written in hex without padding, so 0x05 shows as "5".
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            sb.Append(string.Format("{0:x} ", bytes[i]));
        }
        Debug.Log(sb.ToString());
    }

    public enum ByteOrder
    {
        LittleEndian,
        BigEndian
    }

    /// <summary>
    /// With BigEndian the bytes are stored in reverse order, ready for BitConverter; with
    /// LittleEndian they are returned as read.
    /// </summary>
    public static byte[] ReadBytes(BinaryReader reader, int fieldSize, ByteOrder byteOrder)
    {
        var byteArray = new byte[fieldSize];

        if (byteOrder == ByteOrder.LittleEndian)
        {
            return reader.ReadBytes(fieldSize);
        }

        for (int i = fieldSize - 1; i > -1; i--)
        {
            byteArray[i] = reader.ReadByte();
        }

        return byteArray;
    }

    public static int ReadInt32(BinaryReader reader, ByteOrder byteOrder)
    {
        if (byteOrder == ByteOrder.LittleEndian)
        {
            return reader.ReadInt32();
        }

        return BitConverter.ToInt32(ReadBytes(reader, sizeof(int), ByteOrder.BigEndian), 0);
    }

    void OnRecvPackage(byte[] msg)
    {
        try
        {
            // The body is deserialized from offset 4, after the sequence number and the protocol
            // id.
            MemoryStream ms = new MemoryStream(msg);
            BinaryReader reader = new BinaryReader(ms);
            List<byte> listByte = new List<byte>(reader.ReadBytes(2));
            listByte.Reverse();
            receivedServerSequenceNo = System.BitConverter.ToInt16(listByte.ToArray(), 0);
            List<byte> protocolBytes = new List<byte>(reader.ReadBytes(2));
            protocolBytes.Reverse();
            short protocol = System.BitConverter.ToInt16(protocolBytes.ToArray(), 0);
            PBProtocol.PBProtocol _protocol = (PBProtocol.PBProtocol)protocol;
            // Any non-heartbeat message ends the loading check for its protocol id.
            if(UIPanelNetLoading.Instance != null && _protocol != PBProtocol.PBProtocol.AckHeart)
            {
                UIPanelNetLoading.Instance.EndCheck((int)_protocol);
            }
            if (callbacks.ContainsKey(_protocol))
            {
                // The body type comes from msgTypes, which is filled in together with callbacks.
                var body = ProtoBuf.Serializer.NonGeneric.Deserialize(msgTypes[_protocol], ms);
                callbacks[_protocol].Invoke(body);
            }
            else
            {
                Logger?.Invoke("消息无回调 " + protocol);
            }
        }
        catch (Exception e)
        {
            // Errors are only logged, so one bad payload does not stop the rest of the batch.
            Logger?.Invoke("消息处理错误：" + e.Message);
            Logger?.Invoke(e.StackTrace);
        }
    }

    /// <summary>
    /// Whole payloads from HandleData or SendToClient, guarded by lock(this).
    /// </summary>
    List<byte[]> msgList = new List<byte[]>();
    Queue<Action> syncMainMsgList = new Queue<Action>();
    /// <summary>
    /// Call regularly from the main thread. Messages run first, then queued connection events.
    /// Handlers run inside lock(this), so parsing waits for them, and a SendMessage from a handler
    /// re-enters that same lock.
    /// </summary>
    public void UpdateNetMessage()
    {
        lock (this)
        {
            foreach (byte[] msg in msgList)
            {
                OnRecvPackage(msg);
            }
            msgList.Clear();
        }
        lock (syncMainMsgList)
        {
            while (syncMainMsgList.Count > 0)
            {
                syncMainMsgList.Dequeue().Invoke();
            }
        }
    }

    /// <summary>
    /// One handler per protocol, shared by all instances; registering again replaces the earlier
    /// handler and type.
    /// </summary>
    static Dictionary<PBProtocol.PBProtocol, Action<object>> callbacks = new Dictionary<PBProtocol.PBProtocol, Action<object>>();
    static Dictionary<PBProtocol.PBProtocol, Type> msgTypes = new Dictionary<PBProtocol.PBProtocol, Type>();

    public static void RegistCallback<T>(PBProtocol.PBProtocol protocol, Action<T> callback) where T : class
    {
        callbacks[protocol] = ((v) =>
        {
            callback(v as T);
        });
        msgTypes[protocol] = typeof(T);
    }

    /// <summary>
    /// Calls compile away unless SERVER_PROXY is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SERVER_PROXY")]
    public static void RegistServerProxyCallback<T>(PBProtocol.PBProtocol protocol, Action<T> callback) where T : class
    {
        UnityEngine.Debug.Log("RegistServerProxyCallback");
        callbacks[protocol] = ((v) =>
        {
            callback(v as T);
        });
        msgTypes[protocol] = typeof(T);
    }

    public void SendMessage<T>(PBProtocol.PBProtocol protocol, T msg,bool cache = true,bool checkLoading = true,bool needLog = false) where T:class
    {
        lock (this)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            if (protocol != PBProtocol.PBProtocol.ReqHeart && checkLoading)
            {
                Debug.Log("protocil = " + protocol);
                // Starts a loading check keyed by protocol id for every message except heartbeats.
                UIPanelNetLoading.Open().StartCheck((int)protocol, true);
            }
            if (cache)
            {
                // Only cached messages advance the number, so cachePackage holds consecutive
                // numbers ending at sequenceNo.
                sequenceNo++;
            }
            List<byte> headerBytes = new List<byte>(BitConverter.GetBytes(sequenceNo));
            headerBytes.Reverse();
            writer.Write(headerBytes.ToArray(), 0, headerBytes.Count);
            headerBytes = new List<byte>(BitConverter.GetBytes((short)protocol));
            headerBytes.Reverse();
            writer.Write(headerBytes.ToArray(), 0, headerBytes.Count);
            ProtoBuf.Serializer.Serialize(ms, msg);
            byte[] data = new byte[ms.Position];
            ms.Position = 0;
            ms.Read(data, 0, data.Length);
            if (cache)
            {
                // Cached without the length prefix; Send adds it on every transmission.
                cachePackage.Add(data);
            }
            if (needLog)
            {
                LogBytes(data);
            }
            Send(data);
        }
    }

    public void SendPing()
    {
        ReqHeart req = new ReqHeart();
        req.recvSequenceNo = receivedServerSequenceNo;
        // Not cached, so heartbeats neither use up a sequence number nor get resent.
        SendMessage(PBProtocol.PBProtocol.ReqHeart, req,false);
    }

    float _pingTimer = 0;
    float _recvedPingTimer = 0;
    //每5秒ping一下，20s服务器没有返回数据则断开连接
    public void UpdatePing(float deltaTime)
    {
        // The timers advance only while connected; at 0.02 s per call, a ping goes out every 250
        // calls.
        if(client != null && client.Connected)
        {
            _pingTimer += deltaTime;
            if (_pingTimer >= 5)
            {
                _pingTimer = 0;
                SendPing();
            }
            _recvedPingTimer += deltaTime;
            // Only the AckHeart handler resets this timer, so 20 s without an acknowledgement
            // counts as a lost connection.
            if (_recvedPingTimer >= 20)
            {
                _recvedPingTimer = 0;
                // Invoked directly on the caller's thread before Disconnect, so handlers still see
                // the old client.
                onDisconnectedFromServer?.Invoke(this);
                Disconnect();
            }
        }
        
    }
    List<byte[]> cachePackage = new List<byte[]>();

    public void UpdateCachedPackages(int receivedClientSequenceNo)
    {
        // sequenceNo minus the ack counts the newest unacknowledged payloads, and the rest are
        // removed from the front. With payloads 6 to 10 cached, sequenceNo 10 and ack 8, 5 − 2 = 3
        // are removed, leaving 9 and 10.
        int needDeleteCount = cachePackage.Count - (sequenceNo - receivedClientSequenceNo);
        // An ack ahead of sequenceNo, as after ResetStateForLogin, gives a count above the cache
        // size, and this check then removes nothing.
        if(needDeleteCount > 0 && needDeleteCount <= cachePackage.Count)
        {
            cachePackage.RemoveRange(0, needDeleteCount);
        }
    }

    public void SendCachedPackages()
    {
        Debug.Log("SendCachedPackages " + cachePackage.Count);
        // Resends every unacknowledged payload in order with its original sequence number, each
        // framed again by Send.
        foreach (var item in cachePackage)
        {
            Send(item);
        }
    }

    public void ResetStateForLogin()
    {
        // Restarts numbering in both directions and discards unacknowledged payloads.
        sequenceNo = 0;
        receivedServerSequenceNo = 0;
        cachePackage.Clear();
    }

    [System.Diagnostics.Conditional("SERVER_PROXY")]
    public void SendToClient<T>(PBProtocol.PBProtocol protocol, T msg) where T : class
    {
        // Builds a payload like SendMessage's with fixed sequence number 1 and queues it as if
        // received, so the next UpdateNetMessage dispatches it to the registered handler.
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        List<byte> headerBytes = new List<byte>(BitConverter.GetBytes((short)1));
        headerBytes.Reverse();
        writer.Write(headerBytes.ToArray(), 0, headerBytes.Count);
        headerBytes = new List<byte>(BitConverter.GetBytes((short)protocol));
        headerBytes.Reverse();
        writer.Write(headerBytes.ToArray(), 0, headerBytes.Count);
        ProtoBuf.Serializer.Serialize(ms, msg);
        byte[] data = new byte[ms.Position];
        ms.Position = 0;
        ms.Read(data, 0, data.Length);
        lock (this)
        {
            msgList.Add(data);
        }
    }
}
