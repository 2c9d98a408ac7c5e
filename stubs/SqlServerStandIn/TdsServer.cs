// Part of the SQL Server stand-in (not part of the product): the part of SQL Server's wire
// protocol (TDS 7.4) that System.Data.SqlClient uses: pre-login without encryption, login, SQL
// batches, sp_executesql calls with parameters, result sets, row counts and errors.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        private const int PacketSize = 4096;
        private const ushort DoneMore = 0x0001, DoneError = 0x0002, DoneCount = 0x0010, DoneAttention = 0x0020;
        private const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;

        private readonly TcpListener _listener;
        private readonly SqliteBackend _backend;

        /// <summary>
        /// A server on 127.0.0.1 at the port (0 takes a free one) over a fresh database made by the
        /// schema script (T-SQL).
        /// </summary>
        public TdsServer(string schemaScript, int port)
        {
            _backend = new SqliteBackend(schemaScript);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Start()
        {
            _listener.Start();
            _ = AcceptAsync();
        }

        public void Dispose()
        {
            _listener.Stop();
            _backend.Dispose();
        }

        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = ServeAsync(client);
            }
        }

        private async Task ServeAsync(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        (byte type, byte[] body) = await ReadMessageAsync(stream);
                        await WriteMessageAsync(stream, Answer(type, body));
                    }
                }
                catch (Exception ex) when (ex is EndOfStreamException || ex is IOException || ex is ObjectDisposedException)
                {
                    // The client closed the connection.
                }
            }
        }

        private byte[] Answer(byte type, byte[] body)
        {
            switch (type)
            {
                case 0x12:
                    // The client's pre-login options are ignored and the same fixed reply always
                    // goes back, while SQL Server answers according to what the client asks and
                    // how the server is configured.
                    return PreLoginReply();
                case 0x10:
                    // The login body is never read, so any user name and password are accepted,
                    // unlike SQL Server, which checks them and rejects a failed login.
                    return LoginReply();
                case 0x06: // attention: the client gave up waiting
                    BinaryWriter attention = NewWriter();
                    WriteDone(attention, DoneToken, DoneAttention, 0);
                    return ToArray(attention);
                case 0x01:
                case 0x03:
                    return Run(body, type == 0x03);
                default:
                    // Any other message type, which SQL Server would process, throws here and ends
                    // the connection, because ServeAsync catches the IOException.
                    throw new IOException("Unsupported TDS message type 0x" + type.ToString("X2"));
            }
        }

        private static byte[] PreLoginReply()
        {
            return new byte[]
            {
                0x00, 0, 26, 0, 6,  // VERSION
                0x01, 0, 32, 0, 1,  // ENCRYPTION
                0x02, 0, 33, 0, 1,  // INSTOPT
                0x03, 0, 34, 0, 0,  // THREADID
                0x04, 0, 34, 0, 1,  // MARS
                0xFF,
                16, 0, 0x03, 0xE8, 0, 0,
                0x02,               // encryption not supported: no TLS at all
                0x00,
                0x00
            };
        }

        private static byte[] LoginReply()
        {
            BinaryWriter w = NewWriter();
            WriteToken(w, 0xE3, t => { t.Write((byte)1); WriteBVarchar(t, "AdHocWa"); WriteBVarchar(t, "master"); });
            WriteToken(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); t.Write((byte)0); });
            WriteToken(w, 0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                WriteBVarchar(t, "SqlServerStandIn");
                t.Write(new byte[] { 16, 0, 0x03, 0xE8 });
            });
            WriteToken(w, 0xE3, t => { t.Write((byte)4); WriteBVarchar(t, PacketSize.ToString()); WriteBVarchar(t, PacketSize.ToString()); });
            WriteDone(w, DoneToken, 0, 0);
            return ToArray(w);
        }

        /// <summary>
        /// Runs a SQL batch (a statement with no parameters) or an RPC call of sp_executesql
        /// (statement, declarations, then one value per parameter) and returns the reply.
        /// </summary>
        private byte[] Run(byte[] body, bool isRpc)
        {
            BinaryWriter w = NewWriter();
            byte done = isRpc ? DoneInProcToken : DoneToken;
            try
            {
                BinaryReader r = new BinaryReader(new MemoryStream(body));
                r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
                string statement;
                List<(string Name, object Value)> parameters = new List<(string Name, object Value)>();
                if (isRpc)
                {
                    // Only sp_executesql is taken, and only by its numeric id; SQL Server also
                    // runs other stored procedures and accepts procedure names.
                    if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
                        throw new NotSupportedException("The stand-in runs only sp_executesql.");
                    r.ReadUInt16(); // option flags
                    while (r.BaseStream.Position < body.Length)
                    {
                        string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                        r.ReadByte(); // status
                        parameters.Add((name, ReadValue(r)));
                    }
                    statement = (string)parameters[0].Value;
                    parameters.RemoveRange(0, 2); // the statement and the declarations
                }
                else
                {
                    statement = Encoding.Unicode.GetString(body, (int)r.BaseStream.Position, body.Length - (int)r.BaseStream.Position);
                }

                QueryResult result = _backend.Execute(statement, parameters);
                foreach (ResultSet resultSet in result.ResultSets)
                {
                    WriteResultSet(w, resultSet);
                    WriteDone(w, done, DoneMore | DoneCount, resultSet.Rows.Count);
                }
                if (result.ResultSets.Count == 0)
                    WriteDone(w, done, DoneMore | DoneCount, result.RowsAffected);
            }
            catch (Exception ex)
            {
                WriteToken(w, 0xAA, t =>
                {
                    // Every failure is sent with the same error number, state, class and line,
                    // where SQL Server reports the specific error for each failure.
                    t.Write(50000);
                    t.Write((byte)1);  // state
                    t.Write((byte)16); // class
                    t.Write((ushort)ex.Message.Length);
                    t.Write(Encoding.Unicode.GetBytes(ex.Message));
                    WriteBVarchar(t, "SqlServerStandIn");
                    WriteBVarchar(t, string.Empty);
                    t.Write(1); // line
                });
                WriteDone(w, done, DoneMore | DoneError, 0);
            }

            if (isRpc)
            {
                w.Write((byte)0x79); // RETURNSTATUS
                w.Write(0);
                WriteDone(w, DoneProcToken, 0, 0);
            }
            else
            {
                WriteDone(w, DoneToken, 0, 0);
            }
            return ToArray(w);
        }

        /// <summary>
        /// Reads one RPC parameter value after its TYPE_INFO: int, smallint, bit, decimal and
        /// nvarchar, as SqlClient sends them. NULL comes back as DBNull.Value.
        /// </summary>
        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x26: // INTN
                {
                    r.ReadByte();
                    byte length = r.ReadByte();
                    return length switch
                    {
                        0 => DBNull.Value,
                        1 => (long)r.ReadByte(),
                        2 => (long)r.ReadInt16(),
                        4 => (long)r.ReadInt32(),
                        _ => r.ReadInt64()
                    };
                }
                case 0x68: // BITN
                {
                    r.ReadByte();
                    if (r.ReadByte() == 0)
                        return DBNull.Value;
                    return r.ReadByte() != 0;
                }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                {
                    r.ReadBytes(2); // max length, precision
                    byte scale = r.ReadByte();
                    byte length = r.ReadByte();
                    if (length == 0)
                        return DBNull.Value;
                    bool isNegative = r.ReadByte() == 0;
                    byte[] magnitude = new byte[16];
                    r.ReadBytes(length - 1).CopyTo(magnitude, 0);
                    decimal value = new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8),
                        isNegative, scale);
                    // Decimal and numeric parameters are passed on as double, so they may lose
                    // digits that SQL Server would keep exactly.
                    return (double)value;
                }
                case 0xE7: // NVARCHAR
                {
                    ushort maxLength = r.ReadUInt16();
                    r.ReadBytes(5); // collation
                    if (maxLength == 0xFFFF)
                        return ReadPartiallyLengthPrefixed(r);
                    ushort length = r.ReadUInt16();
                    return length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(length));
                }
                default:
                    // Parameters of other types fail the whole request with an error reply,
                    // although SQL Server accepts them.
                    throw new NotSupportedException("The stand-in takes no parameter of type 0x" + type.ToString("X2") + ".");
            }
        }

        private static object ReadPartiallyLengthPrefixed(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return DBNull.Value;
            MemoryStream bytes = new MemoryStream();
            for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32())
                bytes.Write(r.ReadBytes(chunk));
            return Encoding.Unicode.GetString(bytes.ToArray());
        }

        private static void WriteResultSet(BinaryWriter w, ResultSet resultSet)
        {
            w.Write((byte)0x81); // COLMETADATA
            w.Write((ushort)resultSet.Columns.Count);
            foreach (Column column in resultSet.Columns)
            {
                w.Write(0);         // user type
                // Every column is described as nullable whatever the schema says, unlike SQL
                // Server, which reports each column's own nullability.
                w.Write((ushort)1); // flags: nullable
                switch (column.Type)
                {
                    case ColumnType.Int: w.Write(new byte[] { 0x26, 4 }); break;
                    case ColumnType.SmallInt: w.Write(new byte[] { 0x26, 2 }); break;
                    case ColumnType.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                    case ColumnType.Money: w.Write(new byte[] { 0x6A, 9, 19, 4 }); break;
                    default: w.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 }); break; // max 8000 bytes
                }
                WriteBVarchar(w, column.Name);
            }

            foreach (object[] row in resultSet.Rows)
            {
                w.Write((byte)0xD1); // ROW
                for (int i = 0; i < row.Length; i++)
                    WriteValue(w, resultSet.Columns[i].Type, row[i]);
            }
        }

        private static void WriteValue(BinaryWriter w, ColumnType type, object value)
        {
            if (value is DBNull)
            {
                if (type == ColumnType.Text)
                    w.Write((ushort)0xFFFF);
                else
                    w.Write((byte)0);
                return;
            }
            switch (type)
            {
                case ColumnType.Int:
                    w.Write((byte)4);
                    w.Write(Convert.ToInt32(value));
                    break;
                case ColumnType.SmallInt:
                    w.Write((byte)2);
                    w.Write(Convert.ToInt16(value));
                    break;
                case ColumnType.Bit:
                    w.Write((byte)1);
                    w.Write((byte)(Convert.ToInt64(value) != 0 ? 1 : 0));
                    break;
                case ColumnType.Money:
                    decimal money = Math.Round(Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture), 4);
                    w.Write((byte)9);
                    w.Write((byte)(money < 0 ? 0 : 1));
                    w.Write((long)(Math.Abs(money) * 10000));
                    break;
                default:
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)!);
                    w.Write((ushort)text.Length);
                    w.Write(text);
                    break;
            }
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, long rowCount)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0); // current command
            w.Write(rowCount);
        }

        /// <summary>Writes a token whose body is preceded by its length (2 bytes).</summary>
        private static void WriteToken(BinaryWriter w, byte token, Action<BinaryWriter> writeBody)
        {
            BinaryWriter body = NewWriter();
            writeBody(body);
            byte[] bytes = ToArray(body);
            w.Write(token);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }

        private static void WriteBVarchar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        private static BinaryWriter NewWriter()
        {
            return new BinaryWriter(new MemoryStream());
        }

        private static byte[] ToArray(BinaryWriter w)
        {
            w.Flush();
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        /// <summary>Reads one message: the bodies of its packets up to the one marked last.</summary>
        private static async Task<(byte Type, byte[] Body)> ReadMessageAsync(Stream stream)
        {
            MemoryStream body = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                await stream.ReadExactlyAsync(header);
                byte[] part = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
                await stream.ReadExactlyAsync(part);
                body.Write(part);
                if ((header[1] & 0x01) != 0)
                    return (header[0], body.ToArray());
            }
        }

        /// <summary>Sends one reply message (type 0x04) in packets of at most PacketSize bytes.</summary>
        private static async Task WriteMessageAsync(Stream stream, byte[] message)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, message.Length - offset);
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + size == message.Length ? 1 : 0);
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
                packet[6] = packetId++;
                Array.Copy(message, offset, packet, 8, size);
                await stream.WriteAsync(packet);
                offset += size;
            }
            while (offset < message.Length);
        }
    }
}
