// Stand-in for SQL Server for this project's tests and local runs: the TDS 7.4 side, as much as
// the SqlClient of Mono 6.8 (the CoreFX one) needs: PRELOGIN without encryption, LOGIN7 (SQL
// login, any user), SQL batches, RPC sp_executesql (and a stored procedure by name),
// transaction-manager requests, the reset-connection flag and attention.
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

sealed class Buf
{
    public readonly MemoryStream M = new();
    public void B(int v) => M.WriteByte((byte)v);
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) { U16(v); U16(v >> 16); }
    public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
    public void Bytes(byte[] b) => M.Write(b);
    public void BVar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void USVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
}

sealed class Rd
{
    readonly byte[] _b;
    public int P;
    public Rd(byte[] b, int p) { _b = b; P = p; }
    public bool End => P >= _b.Length;
    public int Peek => _b[P];
    public byte U8() => _b[P++];
    public int U16() { int v = _b[P] | _b[P + 1] << 8; P += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(_b, P); P += 4; return v; }
    public long I64() { long v = BitConverter.ToInt64(_b, P); P += 8; return v; }
    public byte[] Bytes(int n) { var r = _b.AsSpan(P, n).ToArray(); P += n; return r; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public ulong Le(int n) { ulong v = 0; for (int i = 0; i < n; i++) v |= (ulong)_b[P + i] << (8 * i); P += n; return v; }
}

sealed class Session
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };  // SQL_Latin1_General_CP1_CI_AS
    readonly Socket _s;
    readonly NetworkStream _n;
    Engine _e;
    int _pkt = 4096;
    long _tx;

    public Session(Socket s) { _s = s; _n = new NetworkStream(s, true); }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, reset, data) = Read();
                if (data == null) return;
                // The reset-connection flag only rolls back an open transaction; SQL Server's
                // reset also drops temporary tables and restores session SET options.
                if (reset && _e != null && _e.InTransaction) _e.Exec("ROLLBACK");
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Respond(rs => _e.Run(Encoding.Unicode.GetString(data, BitConverter.ToInt32(data, 0), data.Length - BitConverter.ToInt32(data, 0)), null, rs), false); break;
                    case 0x03: Rpc(data); break;
                    case 0x0E: Tm(data); break;
                    // Attention is only acknowledged: each request runs to completion before the
                    // next packet is read, so nothing is cancelled, whereas SQL Server stops the
                    // running request.
                    case 0x06: { var b = new Buf(); Done(b, 0xFD, 0x20, 0, 0); Send(b); break; }
                    default: return;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception ex) { Console.Error.WriteLine("session: " + ex); }
        finally { _e?.Dispose(); _n.Dispose(); }
    }

    (int Type, bool Reset, byte[] Data) Read()
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        int type = 0; bool reset = false, first = true;
        while (true)
        {
            if (!Fill(h)) return (0, false, null);
            if (first) { type = h[0]; reset = (h[1] & 0x08) != 0; first = false; }
            var p = new byte[(h[2] << 8 | h[3]) - 8];
            if (!Fill(p)) return (0, false, null);
            ms.Write(p);
            if ((h[1] & 0x01) != 0) return (type, reset, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int o = 0; o < b.Length;)
        {
            int k = _n.Read(b, o, b.Length - o);
            if (k <= 0) return false;
            o += k;
        }
        return true;
    }

    void Send(Buf b)
    {
        byte[] d = b.M.ToArray();
        int chunk = _pkt - 8, id = 1;
        for (int o = 0; o == 0 || o < d.Length; o += chunk)
        {
            int n = Math.Min(chunk, d.Length - o);
            bool last = o + n >= d.Length;
            int len = n + 8;
            _n.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(len >> 8), (byte)len, 0, 0x33, (byte)id++, 0 });
            _n.Write(d, o, n);
            if (last) break;
        }
        _n.Flush();
    }

    void Prelogin()
    {
        var opts = new (byte Id, byte[] Data)[]
        {
            (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),  // VERSION 15.0.2000
            (1, new byte[] { 2 }),                         // ENCRYPTION: not supported
            (2, new byte[] { 0 }),                         // INSTOPT
            (3, new byte[4]),                              // THREADID
            (4, new byte[] { 0 }),                         // MARS off
        };
        var b = new Buf();
        int off = opts.Length * 5 + 1;
        foreach (var (id, data) in opts)
        {
            b.B(id); b.B(off >> 8); b.B(off); b.B(data.Length >> 8); b.B(data.Length);
            off += data.Length;
        }
        b.B(0xFF);
        foreach (var o in opts) b.Bytes(o.Data);
        Send(b);
    }

    bool Login(byte[] d)
    {
        string S(int at) => Encoding.Unicode.GetString(d, d[at] | d[at + 1] << 8, (d[at + 2] | d[at + 3] << 8) * 2);
        int size = BitConverter.ToInt32(d, 8);
        _pkt = size is >= 512 and <= 32767 ? size : 4096;
        string db = S(68);
        string path = Program.Resolve(db);
        var b = new Buf();
        try { if (path != null) _e = new Engine(path); }
        catch (Exception ex) { Console.Error.WriteLine($"open {path}: {ex.Message}"); path = null; }
        if (path == null)
        {
            Error(b, new SqlError(4060, $"Cannot open database \"{db}\" requested by the login. The login failed."), 11);
            Done(b, 0xFD, 0x02, 0, 0);
            Send(b);
            return false;
        }
        EnvChange(b, 1, db, "master");
        b.B(0xE3); b.U16(3 + Collation.Length); b.B(7); b.B(Collation.Length); b.Bytes(Collation); b.B(0);
        EnvChange(b, 4, _pkt.ToString(), "4096");
        const string prog = "Microsoft SQL Server";
        b.B(0xAD); b.U16(1 + 4 + 1 + prog.Length * 2 + 4);
        b.B(1); b.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); b.BVar(prog); b.B(15); b.B(0); b.B(0x07); b.B(0xD0);
        Done(b, 0xFD, 0, 0, 0);
        Send(b);
        return true;
    }

    void Rpc(byte[] d)
    {
        var r = new Rd(d, BitConverter.ToInt32(d, 0));
        int nl = r.U16(), id = 0;
        string proc = null;
        if (nl == 0xFFFF) id = r.U16(); else proc = r.Str(nl);
        r.U16();
        var ps = new List<(string Name, object Value)>();
        while (!r.End && r.Peek != 0xFF && r.Peek != 0x80)
        {
            string name = r.Str(r.U8());
            r.U8();
            ps.Add((name, Param(r)));
        }
        proc = proc?.Replace("[", "").Replace("]", "");
        if (proc != null && proc.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) proc = proc[4..];
        bool exec = id == 10 || string.Equals(proc, "sp_executesql", StringComparison.OrdinalIgnoreCase);
        var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // For sp_executesql the statement and the parameter-definition string are skipped, so the
        // declared types, OUTPUT included, are ignored; SQL Server uses that definition to type
        // and convert the values.
        for (int i = exec ? 2 : 0; i < ps.Count; i++) prms[ps[i].Name.TrimStart('@')] = ps[i].Value;
        Respond(rs =>
        {
            if (exec) _e.Run(ps.Count > 0 ? ps[0].Value as string ?? "" : "", prms, rs);
            else if (proc != null) _e.RunProc(proc, prms, rs);
            else throw new SqlError(2812, $"Could not find stored procedure with id {id}.");
        }, true);
    }

    /// <summary>One parameter's TYPE_INFO and value, as a .NET value (null for NULL).</summary>
    static object Param(Rd r)
    {
        byte t = r.U8();
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                { r.U8(); int n = r.U8(); return n == 0 ? null : Fixed(t, n, r); }
            case 0x30: return Fixed(0x26, 1, r);
            case 0x34: return Fixed(0x26, 2, r);
            case 0x38: return Fixed(0x26, 4, r);
            case 0x7F: return Fixed(0x26, 8, r);
            case 0x32: return Fixed(0x68, 1, r);
            case 0x3B: return Fixed(0x6D, 4, r);
            case 0x3E: return Fixed(0x6D, 8, r);
            case 0x3A: return Fixed(0x6F, 4, r);
            case 0x3D: return Fixed(0x6F, 8, r);
            case 0x7A: return Fixed(0x6E, 4, r);
            case 0x3C: return Fixed(0x6E, 8, r);
            case 0x6A: case 0x6C:
                {
                    r.U8(); byte p = r.U8(), s = r.U8();
                    int n = r.U8();
                    if (n == 0) return null;
                    bool pos = r.U8() == 1;
                    var data = new int[4];
                    for (int i = 0; i < (n - 1) / 4; i++) data[i] = r.I32();
                    return new SqlDecimal(p, s, pos, data).Value;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = r.U16();
                    bool text = t is not (0xA5 or 0xAD);
                    if (text) r.Bytes(5);
                    byte[] b = max == 0xFFFF ? Plp(r) : r.U16() is int n && n != 0xFFFF ? r.Bytes(n) : null;
                    if (b == null || !text) return b;
                    return t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
            case 0x63: case 0x23: case 0x22:
                {
                    r.I32();
                    if (t != 0x22) r.Bytes(5);
                    int n = r.I32();
                    if (n < 0) return null;
                    var b = r.Bytes(n);
                    return t == 0x63 ? Encoding.Unicode.GetString(b) : t == 0x23 ? Encoding.Latin1.GetString(b) : b;
                }
            case 0x28:
                return r.U8() == 0 ? null : DateTime.MinValue.AddDays(r.Le(3));
            case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = r.U8(), n = r.U8();
                    if (n == 0) return null;
                    int tl = n - (t == 0x29 ? 0 : 3) - (t == 0x2B ? 2 : 0);
                    var time = TimeSpan.FromTicks((long)r.Le(tl) * (long)Math.Pow(10, 7 - scale));
                    if (t == 0x29) return time.ToString("c");
                    DateTime dt = DateTime.MinValue.AddDays(r.Le(3)) + time;
                    if (t == 0x2B) dt = dt.AddMinutes((short)r.U16());
                    return dt;
                }
            default: throw new SqlError(8016, $"The incoming RPC has a parameter of an unsupported type 0x{t:X2}.");
        }
    }

    static object Fixed(byte t, int n, Rd r)
    {
        switch (t)
        {
            case 0x26: return n switch { 1 => (long)r.U8(), 2 => (long)(short)r.U16(), 4 => (long)r.I32(), _ => r.I64() };
            case 0x68: return r.U8() != 0;
            case 0x6D: return n == 4 ? (double)BitConverter.Int32BitsToSingle(r.I32()) : BitConverter.Int64BitsToDouble(r.I64());
            case 0x6E: if (n == 4) return r.I32() / 10000m; { long hi = r.I32(); long lo = (uint)r.I32(); return (hi << 32 | lo) / 10000m; }
            case 0x6F:
                if (n == 4) { int days = r.U16(), mins = r.U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
                { int days = r.I32(), ticks = r.I32(); return new SqlDateTime(days, ticks).Value; }
            default: return new Guid(r.Bytes(16));
        }
    }

    static byte[] Plp(Rd r)
    {
        if ((ulong)r.I64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n));
        return ms.ToArray();
    }

    void Tm(byte[] d)
    {
        var r = new Rd(d, BitConverter.ToInt32(d, 0));
        int type = r.U16();
        var b = new Buf();
        try
        {
            // Any request type other than begin, commit and rollback is answered with a plain DONE
            // and changes nothing, unlike SQL Server.
            switch (type)
            {
                case 5:  // begin
                    // BEGIN IMMEDIATE takes SQLite's write lock at once, so transactions in two
                    // sessions on one catalog cannot overlap, unlike SQL Server; the isolation
                    // level in the request is not read.
                    _e.Exec("BEGIN IMMEDIATE");
                    EnvBytes(b, 8, BitConverter.GetBytes(++_tx), Array.Empty<byte>());
                    break;
                case 7: case 8:  // commit, rollback
                    {
                        r.Str(r.U8());
                        int flags = r.End ? 0 : r.U8();
                        if (type == 7 || _e.InTransaction) _e.Exec(type == 7 ? "COMMIT" : "ROLLBACK");
                        EnvBytes(b, type == 7 ? 9 : 10, Array.Empty<byte>(), BitConverter.GetBytes(_tx));
                        if ((flags & 1) != 0) { _e.Exec("BEGIN IMMEDIATE"); EnvBytes(b, 8, BitConverter.GetBytes(++_tx), Array.Empty<byte>()); }
                        break;
                    }
            }
            Done(b, 0xFD, 0, 0, 0);
        }
        catch (SqlError e) { Error(b, e, 16); Done(b, 0xFD, 0x02, 0, 0); }
        Send(b);
    }

    void Respond(Action<List<Result>> run, bool rpc)
    {
        var rs = new List<Result>();
        SqlError err = null;
        try { run(rs); }
        catch (SqlError e) { err = e; }
        catch (Exception e) { Console.Error.WriteLine("request: " + e); err = new SqlError(50000, e.Message); }
        var b = new Buf();
        for (int i = 0; i < rs.Count; i++)
        {
            var r = rs[i];
            if (r.Cols != null) { ColMetadata(b, r.Cols); foreach (var row in r.Rows) Row(b, r.Cols, row); }
            bool more = rpc || i < rs.Count - 1 || err != null;
            Done(b, rpc ? 0xFF : 0xFD, (more ? 0x01 : 0) | (r.Count >= 0 ? 0x10 : 0), r.Cmd, Math.Max(0, r.Count));
        }
        // Every request error is sent with class 16, whatever its number; SQL Server reports a
        // class that depends on the error.
        if (err != null) Error(b, err, 16);
        if (rpc)
        {
            // The return status is always 0 and no output parameter values are sent back, unlike
            // SQL Server, which returns the procedure's RETURN value and RETURNVALUE tokens for
            // OUTPUT parameters.
            if (err == null) { b.B(0x79); b.I32(0); }
            Done(b, 0xFE, err != null ? 0x02 : 0, 0xE0, 0);
        }
        else if (err != null) Done(b, 0xFD, 0x02, 0, 0);
        else if (rs.Count == 0) Done(b, 0xFD, 0, 0, 0);
        Send(b);
    }

    // ---- tokens --------------------------------------------------------------------------------

    static void Done(Buf b, int token, int status, int cmd, long count) { b.B(token); b.U16(status); b.U16(cmd); b.I64(count); }

    static void EnvChange(Buf b, int type, string now, string old)
    {
        b.B(0xE3); b.U16(3 + 2 * (now.Length + old.Length)); b.B(type); b.BVar(now); b.BVar(old);
    }

    static void EnvBytes(Buf b, int type, byte[] now, byte[] old)
    {
        b.B(0xE3); b.U16(3 + now.Length + old.Length); b.B(type); b.B(now.Length); b.Bytes(now); b.B(old.Length); b.Bytes(old);
    }

    static void Error(Buf b, SqlError e, int cls)
    {
        // The state is fixed at 1, the procedure name empty and the line number 1, where SQL
        // Server reports the actual values.
        string msg = e.Message, srv = "SQLSTANDIN";
        b.B(0xAA); b.U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * srv.Length + 1 + 4);
        b.I32(e.Number); b.B(1); b.B(cls); b.USVar(msg); b.BVar(srv); b.BVar(""); b.I32(1);
    }

    static void ColMetadata(Buf b, Col[] cols)
    {
        b.B(0x81); b.U16(cols.Length);
        foreach (var c in cols)
        {
            // Every column is marked nullable, NOT NULL ones too, so schema readers see all
            // columns as nullable, unlike SQL Server.
            b.I32(0); b.U16(0x0001);  // user type; flags: nullable
            switch (c.Kind)
            {
                case Kind.I1: b.B(0x26); b.B(1); break;
                case Kind.I2: b.B(0x26); b.B(2); break;
                case Kind.I4: b.B(0x26); b.B(4); break;
                case Kind.I8: b.B(0x26); b.B(8); break;
                case Kind.Bit: b.B(0x68); b.B(1); break;
                case Kind.F4: b.B(0x6D); b.B(4); break;
                case Kind.F8: b.B(0x6D); b.B(8); break;
                case Kind.Dt: b.B(0x6F); b.B(8); break;
                case Kind.Guid: b.B(0x24); b.B(16); break;
                case Kind.Dec: b.B(0x6A); b.B(17); b.B(c.Prec); b.B(c.Scale); break;
                case Kind.Bin: b.B(0xA5); b.U16(0xFFFF); break;
                // Every string column goes out as nvarchar with this one collation, and binary
                // columns always as varbinary(max), so the client sees other types than SQL Server
                // would report.
                default: b.B(0xE7); b.U16(c.Len < 0 ? 0xFFFF : Math.Max(1, c.Len) * 2); b.Bytes(Collation); break;
            }
            b.BVar(c.Name);
        }
    }

    static void Row(Buf b, Col[] cols, object[] row)
    {
        b.B(0xD1);
        for (int i = 0; i < cols.Length; i++)
        {
            object v = row[i];
            Col c = cols[i];
            if (v == null)
            {
                if (c.Kind == Kind.Bin || (c.Kind == Kind.Str && c.Len < 0)) b.I64(-1);
                else if (c.Kind == Kind.Str) b.U16(0xFFFF);
                else b.B(0);
                continue;
            }
            switch (c.Kind)
            {
                case Kind.I1: b.B(1); b.B((int)(long)v); break;
                case Kind.I2: b.B(2); b.U16((int)(long)v); break;
                case Kind.I4: b.B(4); b.I32((int)(long)v); break;
                case Kind.I8: b.B(8); b.I64((long)v); break;
                case Kind.Bit: b.B(1); b.B((bool)v ? 1 : 0); break;
                case Kind.F4: b.B(4); b.I32(BitConverter.SingleToInt32Bits((float)Convert.ToDouble(v))); break;
                case Kind.F8: b.B(8); b.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); break;
                case Kind.Dt: { var d = (SqlDateTime)v; b.B(8); b.I32(d.DayTicks); b.I32(d.TimeTicks); break; }
                case Kind.Guid: b.B(16); b.Bytes(((Guid)v).ToByteArray()); break;
                case Kind.Dec:
                    {
                        var m = (SqlDecimal)v;
                        b.B(17); b.B(m.IsPositive ? 1 : 0);
                        foreach (int x in m.Data) b.I32(x);
                        break;
                    }
                case Kind.Bin: PlpOut(b, (byte[])v); break;
                default:
                    var s = Encoding.Unicode.GetBytes((string)v);
                    if (c.Len < 0) PlpOut(b, s); else { b.U16(s.Length); b.Bytes(s); }
                    break;
            }
        }
    }

    static void PlpOut(Buf b, byte[] d)
    {
        b.I64(d.Length);
        if (d.Length > 0) { b.I32(d.Length); b.Bytes(d); }
        b.I32(0);
    }
}
