// Stand-in for Microsoft SQL Server's network side: the TDS 7.x protocol as Mono's System.Data.SqlClient
// speaks it (pre-login without encryption, SQL login, SQL batches, RPC, transaction manager requests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A column type as sent in TDS: the T-SQL type name with length/precision/scale.</summary>
    class SqlType
    {
        public string Name = "nvarchar"; public int Len = -1, Prec = 18, Scale = 0;
        public SqlType() { }
        public SqlType(string name, int len = -1, int prec = 18, int scale = 0) { Name = name.ToLowerInvariant(); Len = len; Prec = prec; Scale = scale; }
        public bool IsString => Name.Contains("char") || Name == "text" || Name == "ntext" || Name == "xml" || Name == "sysname";
        public bool IsNumeric => Name is "int" or "bigint" or "smallint" or "tinyint" or "bit" or "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real";
        public bool IsDate => Name.Contains("date") || Name == "time";
        public override string ToString() => Name + (Len > 0 ? "(" + Len + ")" : "");
    }

    class Column { public string Name; public SqlType Type; }
    class ResultSet { public List<Column> Columns = new(); public List<object[]> Rows = new(); }

    /// <summary>An error to send to the client as an ERROR token.</summary>
    class SqlError : Exception
    {
        public int Number, Severity;
        public SqlError(string msg, int number = 50000, int severity = 16) : base(msg) { Number = number; Severity = severity; }
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    class TdsSession
    {
        readonly Stream s;
        readonly Session sess;
        int packetSize = 4096;
        uint tdsVersion = 0x74000004;
        long tranId;
        public MemoryStream Out = new MemoryStream();
        BinaryWriter w;

        public TdsSession(TcpClient c, Session session) { s = c.GetStream(); sess = session; w = new BinaryWriter(Out, Encoding.Unicode); sess.Tds = this; }

        public void Run()
        {
            while (true)
            {
                var (type, status, msg) = ReadMessage();
                if (msg == null) return;
                Out.SetLength(0);
                lock (Session.Gate)
                try
                {
                    Session.Current = sess;
                    // The reset-connection flags only call ResetConnection here. No reset
                    // acknowledgement is written. Real SQL Server answers a reset request with an
                    // ENVCHANGE of type 18.
                    if ((status & 0x18) != 0) sess.ResetConnection();
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionManager(msg); break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                        default: throw new SqlError("unsupported TDS message " + type);
                    }
                }
                catch (Exception e) when (e is not IOException) { Error(e as SqlError ?? new SqlError(e.Message)); Done(0xFD, 0x02, 0, 0); }
                Send(type == 0x12 ? (byte)0x04 : (byte)0x04);
            }
        }

        (byte, byte, byte[]) ReadMessage()
        {
            var ms = new MemoryStream(); byte type = 0, status = 0, first = 0xFF;
            var h = new byte[8];
            while (true)
            {
                if (!ReadFull(h, 8)) return (0, 0, null);
                type = h[0]; status = h[1]; if (first == 0xFF) first = h[1];
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return (0, 0, null);
                ms.Write(body);
                if ((status & 1) != 0) break;
            }
            return (type, first, ms.ToArray());
        }

        bool ReadFull(byte[] b, int n)
        {
            int off = 0;
            while (off < n) { int r; try { r = s.Read(b, off, n - off); } catch (IOException) { return false; } if (r <= 0) return false; off += r; }
            return true;
        }

        void Send(byte type)
        {
            var data = Out.ToArray(); int max = packetSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                // The SPID and window bytes of every packet header stay zero. Real SQL Server puts
                // the connection's server process id in the SPID field.
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(data, off, p, 8, n);
                s.Write(p); off += n;
            } while (off < data.Length);
            s.Flush();
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS
            byte[][] opts = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            int off = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++) { w.Write((byte)i); WriteBE16(off); WriteBE16(opts[i].Length); off += opts[i].Length; }
            w.Write((byte)0xFF);
            foreach (var o in opts) w.Write(o);
        }

        void WriteBE16(int v) { w.Write((byte)(v >> 8)); w.Write((byte)v); }

        void Login(byte[] m)
        {
            uint ver = BitConverter.ToUInt32(m, 4);
            tdsVersion = ver >= 0x74000004 ? 0x74000004 : ver >= 0x730B0003 ? 0x730B0003 : 0x72090002u;
            packetSize = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
            string Str(int at) { int o = BitConverter.ToUInt16(m, at), l = BitConverter.ToUInt16(m, at + 2); return Encoding.Unicode.GetString(m, o, l * 2); }
            // The login's password field is never read. Any user name is accepted, unlike SQL
            // Server, which checks SQL logins and refuses a wrong password with error 18456.
            sess.User = Str(40); string db = Str(68); if (db == "") db = "master";
            sess.Database = db;
            EnvChange(1, db, "master");
            // collation SQL_Latin1_General_CP1_CI_AS
            w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); w.Write((byte)0);
            EnvChange(4, packetSize.ToString(), "4096");
            var prog = "Microsoft SQL Server";
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            w.Write((byte)1); w.Write((byte)(tdsVersion >> 24)); w.Write((byte)(tdsVersion >> 16)); w.Write((byte)(tdsVersion >> 8)); w.Write((byte)tdsVersion);
            BVarChar(prog); w.Write((byte)11); w.Write((byte)0); w.Write((byte)(2100 >> 8)); w.Write((byte)(2100 & 0xFF));
            Done(0xFD, 0, 0, 0);
        }

        void EnvChange(byte type, string nv, string ov)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + nv.Length * 2 + ov.Length * 2)); w.Write(type); BVarChar(nv); BVarChar(ov);
        }

        void BVarChar(string v) { v ??= ""; w.Write((byte)v.Length); w.Write(Encoding.Unicode.GetBytes(v)); }
        void USVarChar(string v) { v ??= ""; w.Write((ushort)v.Length); w.Write(Encoding.Unicode.GetBytes(v)); }

        public void Done(byte token, ushort status, ushort curcmd, long rows)
        {
            w.Write(token); w.Write(status); w.Write(curcmd);
            if (tdsVersion >= 0x72090002) w.Write(rows); else w.Write((int)rows);
        }

        void Error(SqlError e)
        {
            var body = new MemoryStream(); var bw = w; w = new BinaryWriter(body);
            // The ERROR token always gives state 1, the server name SqlServerStandIn, an empty
            // procedure name and line number 1. Real SQL Server reports its own server name and
            // the failing line of the batch.
            w.Write(e.Number); w.Write((byte)1); w.Write((byte)e.Severity); USVarChar(e.Message); BVarChar("SqlServerStandIn"); BVarChar(""); w.Write(1);
            w = bw; w.Write((byte)0xAA); w.Write((ushort)body.Length); w.Write(body.ToArray());
        }

        static int SkipAllHeaders(byte[] m) => BitConverter.ToInt32(m, 0);

        void Batch(byte[] m)
        {
            int off = tdsVersion >= 0x72090002 ? SkipAllHeaders(m) : 0;
            string sql = Encoding.Unicode.GetString(m, off, m.Length - off);
            sess.RunBatch(sql, null, false);
            Done(0xFD, 0, 0, 0);
        }

        // ---------- RPC ----------
        public class Param { public string Name; public bool Output; public byte[] TypeInfo; public SqlType Type; public object Value; }

        void Rpc(byte[] m)
        {
            var r = new TdsReader(m, tdsVersion >= 0x72090002 ? SkipAllHeaders(m) : 0);
            while (r.Pos < m.Length)
            {
                int nameLen = r.U16(); string proc;
                if (nameLen == 0xFFFF) { int id = r.U16(); proc = id switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "proc" + id }; }
                else proc = r.Str(nameLen);
                r.U16();
                var ps = new List<Param>();
                while (r.Pos < m.Length && m[r.Pos] != 0x80 && m[r.Pos] != 0xFF)
                {
                    var p = new Param { Name = r.Str(r.U8()) };
                    p.Output = (r.U8() & 1) != 0;
                    int ts = r.Pos; p.Type = r.TypeInfo(); p.TypeInfo = m[ts..r.Pos];
                    p.Value = r.Value(p.Type);
                    ps.Add(p);
                }
                try
                {
                    int status = proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) ? sess.ExecuteSql(ps) : sess.ExecProcedure(proc, ps);
                    w.Write((byte)0x79); w.Write(status);
                    int ord = 0;
                    foreach (var p in ps)
                    {
                        if (p.Output)
                        {
                            w.Write((byte)0xAC); w.Write((ushort)ord); BVarChar(p.Name); w.Write((byte)1);
                            if (tdsVersion >= 0x72090002) w.Write(0); else w.Write((ushort)0);
                            w.Write((ushort)1); w.Write(p.TypeInfo); WriteValue(p.TypeInfo, p.Type, p.Value);
                        }
                        ord++;
                    }
                    Done(0xFE, 0, 0xE0, 0);
                }
                catch (Exception e) when (e is not IOException) { Error(e as SqlError ?? new SqlError(e.Message)); Done(0xFE, 0x02, 0xE0, 0); }
                if (r.Pos < m.Length) r.U8();
            }
        }

        void TransactionManager(byte[] m)
        {
            int off = SkipAllHeaders(m); int req = BitConverter.ToUInt16(m, off);
            byte[] desc = BitConverter.GetBytes(tranId);
            void Env(byte t, byte[] nv, byte[] ov) { w.Write((byte)0xE3); w.Write((ushort)(3 + nv.Length + ov.Length)); w.Write(t); w.Write((byte)nv.Length); w.Write(nv); w.Write((byte)ov.Length); w.Write(ov); }
            switch (req)
            {
                // The isolation level and transaction name in a begin request are not read. The
                // stub starts the transaction at whatever level the session already has.
                case 5: sess.BeginTran(); tranId++; Env(8, BitConverter.GetBytes(tranId), Array.Empty<byte>()); break;
                case 7: sess.CommitAll(); Env(9, Array.Empty<byte>(), desc); break;
                // A rollback request always ends the whole transaction, even when it names a
                // savepoint. Real SQL Server can roll back to a named savepoint.
                case 8: sess.RollbackAll(); Env(10, Array.Empty<byte>(), desc); break;
                // A save request is accepted and does nothing. Real SQL Server sets a savepoint
                // here that a later rollback can return to.
                case 9: break;
                default: throw new SqlError("unsupported transaction request " + req);
            }
            Done(0xFD, 0, 0, 0);
        }

        // ---------- results ----------
        public void SendResult(ResultSet rs)
        {
            w.Write((byte)0x81); w.Write((ushort)rs.Columns.Count);
            foreach (var c in rs.Columns)
            {
                if (tdsVersion >= 0x72090002) w.Write(0); else w.Write((ushort)0);
                w.Write((ushort)0x09); // nullable, updateable unknown
                w.Write(ColTypeInfo(c.Type));
                BVarChar(c.Name);
            }
            foreach (var row in rs.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) { WriteValue(ColTypeInfo(rs.Columns[i].Type), rs.Columns[i].Type, row[i]); }
            }
        }

        public void SendError(SqlError e) => Error(e);

        static readonly byte[] Coll = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        /// <summary>
        /// Real SQL Server describes each result column with its declared type. Here every
        /// character type goes out as nvarchar(max) and every binary type as varbinary(max). Date
        /// and datetime2 go out as 8-byte datetime, so WriteValue rounds their time to 1/300
        /// second.
        /// </summary>
        public static byte[] ColTypeInfo(SqlType t)
        {
            switch (t.Name)
            {
                case "int": return new byte[] { 0x26, 4 };
                case "bigint": return new byte[] { 0x26, 8 };
                case "smallint": return new byte[] { 0x26, 2 };
                case "tinyint": return new byte[] { 0x26, 1 };
                case "bit": return new byte[] { 0x68, 1 };
                case "money": return new byte[] { 0x6E, 8 };
                case "smallmoney": return new byte[] { 0x6E, 4 };
                case "decimal": case "numeric": return new byte[] { 0x6A, 17, (byte)Math.Min(38, t.Prec), (byte)t.Scale };
                case "float": return new byte[] { 0x6D, 8 };
                case "real": return new byte[] { 0x6D, 4 };
                case "datetime": case "date": case "datetime2": return new byte[] { 0x6F, 8 };
                case "smalldatetime": return new byte[] { 0x6F, 4 };
                case "uniqueidentifier": return new byte[] { 0x24, 16 };
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion":
                    return new byte[] { 0xA5, 0xFF, 0xFF };
                default:
                    return new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 };
            }
        }

        void WriteValue(byte[] ti, SqlType t, object v)
        {
            byte tdsType = ti[0]; int lk = 1;
            switch (tdsType)
            {
                case 0xA5: case 0xA7: case 0xE7: case 0xAD: case 0xAF: case 0xEF: lk = ti[1] == 0xFF && ti[2] == 0xFF ? 8 : 2; break;
                case 0x23: case 0x63: case 0x22: lk = 4; break;
                case 0xF1: lk = 8; break;
            }
            plpKind = lk;
            if (v == null || v is DBNull)
            {
                if (lk == 8) w.Write(ulong.MaxValue); else if (lk == 2) w.Write((ushort)0xFFFF); else if (lk == 4) w.Write((byte)0); else w.Write((byte)0);
                return;
            }
            switch (tdsType)
            {
                case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F:
                    {
                        long l = v is double d ? (long)Math.Round(d) : Values.ToLong(v);
                        int n = t.Name switch { "bigint" => 8, "smallint" => 2, "tinyint" => 1, _ => 4 };
                        w.Write((byte)n);
                        if (n == 8) w.Write(l); else if (n == 4) w.Write((int)l); else if (n == 2) w.Write((short)l); else w.Write((byte)l);
                        break;
                    }
                case 0x68: case 0x32: w.Write((byte)1); w.Write((byte)(Values.ToLong(v) != 0 ? 1 : 0)); break;
                case 0x6D: case 0x3E: case 0x3B:
                    if (t.Name == "real") { w.Write((byte)4); w.Write((float)Values.ToDouble(v)); } else { w.Write((byte)8); w.Write(Values.ToDouble(v)); }
                    break;
                case 0x6E: case 0x3C: case 0x7A:
                    {
                        long mv = (long)Math.Round(Values.ToDecimal(v) * 10000m);
                        if (t.Name == "smallmoney") { w.Write((byte)4); w.Write((int)mv); }
                        else { w.Write((byte)8); w.Write((int)(mv >> 32)); w.Write((uint)mv); }
                        break;
                    }
                case 0x6A: case 0x6C:
                    {
                        decimal dv = Math.Round(Values.ToDecimal(v), t.Scale);
                        var mag = new System.Numerics.BigInteger(decimal.Truncate(Math.Abs(dv) * Pow10(t.Scale)));
                        var b = mag.ToByteArray(); var buf = new byte[16]; Array.Copy(b, buf, Math.Min(16, b.Length));
                        w.Write((byte)17); w.Write((byte)(dv < 0 ? 0 : 1)); w.Write(buf);
                        break;
                    }
                case 0x6F: case 0x3D: case 0x3A: case 0x2A: case 0x28:
                    {
                        DateTime d = Values.ToDate(v);
                        if (tdsType == 0x28) { w.Write((byte)3); int days = (int)(d.Date - DateTime.MinValue).TotalDays; w.Write((byte)days); w.Write((byte)(days >> 8)); w.Write((byte)(days >> 16)); break; }
                        if (tdsType == 0x2A)
                        {
                            int sc = t.Scale; int nb = sc <= 2 ? 3 : sc <= 4 ? 4 : 5; w.Write((byte)(nb + 3));
                            long units = (d.TimeOfDay.Ticks) / (long)Math.Pow(10, 7 - sc);
                            for (int i = 0; i < nb; i++) w.Write((byte)(units >> (8 * i)));
                            int days = (int)(d.Date - DateTime.MinValue).TotalDays; w.Write((byte)days); w.Write((byte)(days >> 8)); w.Write((byte)(days >> 16));
                            break;
                        }
                        if (t.Name == "smalldatetime") { w.Write((byte)4); w.Write((ushort)(d.Date - new DateTime(1900, 1, 1)).TotalDays); w.Write((ushort)d.TimeOfDay.TotalMinutes); break; }
                        w.Write((byte)8); w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays); w.Write((uint)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                        break;
                    }
                case 0x24: w.Write((byte)16); w.Write(Values.ToGuid(v).ToByteArray()); break;
                case 0xA5: case 0xAD: case 0x22: { var b = Values.ToBytes(v); Plp(b); break; }
                case 0xA7: case 0xAF: case 0x23: { var b = Encoding.Latin1.GetBytes(Values.ToStr(v)); Plp(b); break; }
                default: { var b = Encoding.Unicode.GetBytes(Values.ToStr(v)); Plp(b); break; }
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }

        int plpKind;
        void Plp(byte[] b)
        {
            if (plpKind == 2) { w.Write((ushort)Math.Min(b.Length, 8000)); w.Write(b, 0, Math.Min(b.Length, 8000)); return; }
            if (plpKind == 4) { w.Write((byte)16); w.Write(new byte[16]); w.Write(new byte[8]); w.Write(b.Length); w.Write(b); return; }
            w.Write((ulong)b.Length);
            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
            w.Write(0);
        }
    }

    /// <summary>Reads RPC parameter types and values.</summary>
    class TdsReader
    {
        readonly byte[] m; public int Pos;
        public TdsReader(byte[] m, int pos) { this.m = m; Pos = pos; }
        public int U8() => m[Pos++];
        public int U16() { int v = BitConverter.ToUInt16(m, Pos); Pos += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(m, Pos); Pos += 4; return v; }
        public string Str(int chars) { var s = Encoding.Unicode.GetString(m, Pos, chars * 2); Pos += chars * 2; return s; }
        byte[] Bytes(int n) { var b = m[Pos..(Pos + n)]; Pos += n; return b; }

        int lenKind; // 0 fixed, 1 byte, 2 ushort, 4 long, 8 plp
        int fixedLen; byte tdsType;

        public SqlType TypeInfo()
        {
            tdsType = m[Pos++]; lenKind = 1; fixedLen = 0;
            switch (tdsType)
            {
                case 0x30: lenKind = 0; fixedLen = 1; return new SqlType("tinyint");
                case 0x32: lenKind = 0; fixedLen = 1; return new SqlType("bit");
                case 0x34: lenKind = 0; fixedLen = 2; return new SqlType("smallint");
                case 0x38: lenKind = 0; fixedLen = 4; return new SqlType("int");
                case 0x7F: lenKind = 0; fixedLen = 8; return new SqlType("bigint");
                case 0x3E: lenKind = 0; fixedLen = 8; return new SqlType("float");
                case 0x3B: lenKind = 0; fixedLen = 4; return new SqlType("real");
                case 0x3D: lenKind = 0; fixedLen = 8; return new SqlType("datetime");
                case 0x3A: lenKind = 0; fixedLen = 4; return new SqlType("smalldatetime");
                case 0x3C: lenKind = 0; fixedLen = 8; return new SqlType("money");
                case 0x7A: lenKind = 0; fixedLen = 4; return new SqlType("smallmoney");
                case 0x1F: lenKind = 0; return new SqlType("int");
                case 0x26: { int l = U8(); return new SqlType(l == 8 ? "bigint" : l == 2 ? "smallint" : l == 1 ? "tinyint" : "int"); }
                case 0x68: U8(); return new SqlType("bit");
                case 0x6D: return new SqlType(U8() == 4 ? "real" : "float");
                case 0x6E: return new SqlType(U8() == 4 ? "smallmoney" : "money");
                case 0x6F: return new SqlType(U8() == 4 ? "smalldatetime" : "datetime");
                case 0x24: U8(); return new SqlType("uniqueidentifier");
                case 0x6A: case 0x6C: { U8(); int p = U8(), s = U8(); return new SqlType("decimal", -1, p, s); }
                case 0x28: return new SqlType("date");
                case 0x29: return new SqlType("time", -1, 18, U8());
                case 0x2A: return new SqlType("datetime2", -1, 18, U8());
                case 0x2B: return new SqlType("datetimeoffset", -1, 18, U8());
                case 0xA5: case 0xAD: { int l = U16(); lenKind = l == 0xFFFF ? 8 : 2; return new SqlType("varbinary", l); }
                // The five collation bytes are skipped. Value then decodes varchar and text as
                // Latin-1 in all cases, while real SQL Server uses the code page the collation
                // names.
                case 0xA7: case 0xAF: { int l = U16(); Pos += 5; lenKind = l == 0xFFFF ? 8 : 2; return new SqlType("varchar", l); }
                case 0xE7: case 0xEF: { int l = U16(); Pos += 5; lenKind = l == 0xFFFF ? 8 : 2; return new SqlType("nvarchar", l == 0xFFFF ? -1 : l / 2); }
                case 0x23: I32(); Pos += 5; lenKind = 4; return new SqlType("text");
                case 0x63: I32(); Pos += 5; lenKind = 4; return new SqlType("ntext");
                case 0x22: I32(); lenKind = 4; return new SqlType("image");
                case 0xF1: if (U8() != 0) { Str(U8()); Str(U8()); Str(U16()); } lenKind = 8; return new SqlType("xml");
                // Types not listed here are refused, such as sql_variant, user-defined types and
                // table-valued parameters. Real SQL Server accepts these as RPC parameters.
                default: throw new SqlError("unsupported parameter type 0x" + tdsType.ToString("X2"));
            }
        }

        public object Value(SqlType t)
        {
            byte[] b;
            switch (lenKind)
            {
                case 0: b = Bytes(fixedLen); if (tdsType == 0x1F) return null; break;
                case 1: { int l = U8(); if (l == 0 && tdsType != 0x28) return null; b = Bytes(l); if (l == 0) return null; break; }
                case 2: { int l = U16(); if (l == 0xFFFF) return null; b = Bytes(l); break; }
                case 4: { int l = I32(); if (l == -1) return null; b = Bytes(l); break; }
                default:
                    {
                        ulong total = BitConverter.ToUInt64(m, Pos); Pos += 8;
                        if (total == ulong.MaxValue) return null;
                        var ms = new MemoryStream();
                        while (true) { int l = I32(); if (l == 0) break; ms.Write(m, Pos, l); Pos += l; }
                        b = ms.ToArray(); break;
                    }
            }
            switch (t.Name)
            {
                case "tinyint": return (long)b[0];
                case "smallint": return (long)BitConverter.ToInt16(b);
                case "int": return (long)BitConverter.ToInt32(b);
                case "bigint": return BitConverter.ToInt64(b);
                case "bit": return (long)(b[0] != 0 ? 1 : 0);
                case "float": return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                case "real": return (double)BitConverter.ToSingle(b);
                case "money": return (decimal)(((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                case "smallmoney": return BitConverter.ToInt32(b) / 10000m;
                case "decimal":
                    {
                        var mag = new System.Numerics.BigInteger(b.AsSpan(1), isUnsigned: true);
                        decimal d = (decimal)mag; for (int i = 0; i < t.Scale; i++) d /= 10;
                        return b[0] == 0 ? -d : d;
                    }
                case "datetime": return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                case "smalldatetime": return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                case "date": return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
                // The two offset bytes of a datetimeoffset are never read. The value comes back as
                // a DateTime with the offset dropped, and time is returned as a string.
                case "time": case "datetime2": case "datetimeoffset":
                    {
                        int nb = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5; long units = 0;
                        for (int i = 0; i < nb; i++) units |= (long)b[i] << (8 * i);
                        var tod = new TimeSpan(units * (long)Math.Pow(10, 7 - t.Scale));
                        if (t.Name == "time") return tod.ToString();
                        int days = b[nb] | b[nb + 1] << 8 | b[nb + 2] << 16;
                        return DateTime.MinValue.AddDays(days).Add(tod);
                    }
                case "uniqueidentifier": return new Guid(b);
                case "varbinary": case "image": return b;
                case "varchar": case "text": return Encoding.Latin1.GetString(b);
                default: return Encoding.Unicode.GetString(b).TrimStart('\uFEFF');
            }
        }
    }
}
