// Stand-in server: one TCP connection of the game server, with the framing of the game's
// Client.cs: int32 big-endian payload length, then int16 seq, int16 message id (PBProtocol) and the
// protobuf-net body, all big-endian.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace StandIn
{
    internal class Connection
    {
        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly object _writeLock = new object();
        volatile bool _open = true;

        public PlayerState Player;
        public bool IsOpen => _open;

        public Connection(TcpClient client)
        {
            _client = client;
            _client.NoDelay = true;
            _stream = client.GetStream();
        }

        /// <summary>Reads one frame; false at the end of the stream or on a bad length.</summary>
        public bool Read(out short seq, out short id, out byte[] body)
        {
            seq = 0; id = 0; body = null;
            var head = new byte[4];
            if (!ReadExactly(head, 4))
                return false;
            int n = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (n < 4 || n > 16 * 1024 * 1024)
                return false;
            var payload = new byte[n];
            if (!ReadExactly(payload, n))
                return false;
            seq = (short)((payload[0] << 8) | payload[1]);
            id = (short)((payload[2] << 8) | payload[3]);
            body = new byte[n - 4];
            Array.Copy(payload, 4, body, 0, n - 4);
            return true;
        }

        bool ReadExactly(byte[] buf, int count)
        {
            int got = 0;
            try
            {
                while (got < count)
                {
                    int r = _stream.Read(buf, got, count - got);
                    if (r <= 0)
                        return false;
                    got += r;
                }
                return true;
            }
            catch (IOException) { return false; }
            catch (ObjectDisposedException) { return false; }
        }

        /// <summary>A whole frame (length prefix included) for this seq, id and message.</summary>
        public static byte[] Frame(short seq, short id, object message)
        {
            var body = new MemoryStream();
            if (message != null)
                ProtoBuf.Serializer.NonGeneric.Serialize(body, message);
            int n = 4 + (int)body.Length;
            var frame = new byte[4 + n];
            frame[0] = (byte)(n >> 24); frame[1] = (byte)(n >> 16); frame[2] = (byte)(n >> 8); frame[3] = (byte)n;
            frame[4] = (byte)(seq >> 8); frame[5] = (byte)seq;
            frame[6] = (byte)(id >> 8); frame[7] = (byte)id;
            body.Position = 0;
            body.Read(frame, 8, n - 4);
            return frame;
        }

        public bool Write(byte[] frame)
        {
            if (!_open)
                return false;
            try
            {
                lock (_writeLock)
                    _stream.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Close();
                return false;
            }
        }

        public void Close()
        {
            _open = false;
            try { _client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            try { _client.Close(); } catch (Exception) { }
        }
    }
}
