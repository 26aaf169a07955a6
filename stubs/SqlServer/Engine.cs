// Stand-in for SQL Server for this project's tests and local runs: runs T-SQL on one SQLite file
// (one catalog) and turns the results into SQL Server typed values.
// Storage: datetime as text 'yyyyMMdd' at midnight, else 'yyyyMMdd HH:mm:ss.fff', so that both
// datetime parameters and 'yyyyMMdd' strings compare correctly by text; guids as upper-case text;
// bit as 0/1; text columns use the collation TSQL (case-insensitive beyond ASCII, trailing spaces
// ignored). Stored procedures (one SELECT each) are kept in the table __tsql_procs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class SqlError : Exception
{
    public readonly int Number;
    public SqlError(int number, string message) : base(message) { Number = number; }
}

enum Kind { I1, I2, I4, I8, Dec, F4, F8, Bit, Dt, Guid, Str, Bin }

sealed class Col
{
    public string Name;
    public Kind Kind;
    public byte Prec = 18, Scale;
    public int Len = -1;     // Str: characters, -1 = max
    public bool Pad;         // char(n)/nchar(n): values padded with spaces to Len
}

sealed class Result
{
    public Col[] Cols;               // null: no result set
    public List<object[]> Rows;
    public long Count = -1;          // rows affected (or selected); -1 = none
    public byte Cmd;                 // DONE curCmd: 0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update
}

sealed class Engine : IDisposable
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly ConcurrentDictionary<string, Regex> LikeCache = new();
    readonly SqliteConnection _c;
    readonly sqlite3 _db;
    HashSet<string> _textCols;

    public Engine(string path)
    {
        _c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        _c.Open();
        _db = _c.Handle;
        _c.CreateCollation("TSQL", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
        _c.CreateFunction<object, object>("upper", v => Text(v)?.ToUpperInvariant(), true);
        _c.CreateFunction<object, object>("lower", v => Text(v)?.ToLowerInvariant(), true);
        _c.CreateFunction<object, object>("len", v => Text(v)?.TrimEnd(' ').Length, true);
        _c.CreateFunction<object, object, object>("like", (p, v) => Like(p, v, null), true);
        _c.CreateFunction<object, object, object, object>("like", (p, v, e) => Like(p, v, Text(e)), true);
        _c.CreateFunction<object>("getdate", () => Fmt(DateTime.Now));
        _c.CreateFunction<object>("sysdatetime", () => Fmt(DateTime.Now));
        _c.CreateFunction<object>("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant());
        // SERVERPROPERTY answers only 'ProductVersion', with a fixed string, and gives null for
        // every other property, whereas SQL Server returns values for many properties of the
        // running instance.
        _c.CreateFunction<object, object>("serverproperty", p =>
            string.Equals(Text(p), "productversion", StringComparison.OrdinalIgnoreCase) ? "15.0.2000.5" : null, true);
        _c.CreateFunction<object, object>("tsql_dt", v => ParseDt(Text(v)) is DateTime d ? Fmt(d) : v, true);
        _c.CreateFunction<object, object>("tsql_date", v => ParseDt(Text(v)) is DateTime d ? d.ToString("yyyyMMdd", Inv) : null, true);
        _c.CreateFunction<object, object>("tsql_guid", v => Guid.TryParse(Text(v), out var g) ? g.ToString("D").ToUpperInvariant() : v, true);
        _c.CreateFunction<object, object>("year", v => ParseDt(Text(v))?.Year, true);
        _c.CreateFunction<object, object>("month", v => ParseDt(Text(v))?.Month, true);
        _c.CreateFunction<object, object>("day", v => ParseDt(Text(v))?.Day, true);
        Exec("PRAGMA busy_timeout=10000");
        Exec("PRAGMA journal_mode=WAL");
    }

    public void Dispose() => _c.Dispose();

    public bool InTransaction => raw.sqlite3_get_autocommit(_db) == 0;

    public void Exec(string sql) => ExecSql(sql, null, null);

    /// <summary>Runs a T-SQL batch; results go to <paramref name="results"/>, errors throw SqlError.</summary>
    public void Run(string sql, Dictionary<string, object> prms, List<Result> results)
    {
        var toks = TSql.Lex(sql);
        if (TSql.IsCreateProc(toks)) { StoreProc(toks); return; }
        foreach (var st in TSql.Statements(toks)) Statement(st, prms, results, 0);
    }

    /// <summary>An RPC naming a stored procedure: its parameters are passed by name.</summary>
    public void RunProc(string name, Dictionary<string, object> prms, List<Result> results)
    {
        var (ps, body) = LoadProc(name);
        var args = ps.ToDictionary(p => p.Name, p => prms.ContainsKey(p.Name.TrimStart('@')) ? new List<Tok> { new(T.Param, p.Name) } : p.Default,
            StringComparer.OrdinalIgnoreCase);
        RunBody(body, args, prms, results, 0);
    }

    void Statement(List<Tok> st, Dictionary<string, object> prms, List<Result> results, int depth)
    {
        string w1 = st.Count > 1 ? st[1].S.ToUpperInvariant() : "";
        // SET and PRINT statements are dropped without effect, whereas SQL Server applies SET
        // options to the session and sends PRINT text to the client as a message.
        if (st[0].Is("SET") || st[0].Is("PRINT")) return;
        // BEGIN TRAN opens a plain SQLite transaction, so a second BEGIN TRAN inside it fails with
        // error 50000, whereas SQL Server nests it by raising @@TRANCOUNT; here one COMMIT or
        // ROLLBACK ends everything.
        if (st[0].Is("BEGIN") && w1 is "TRAN" or "TRANSACTION") { Exec("BEGIN"); return; }
        if (st[0].Is("COMMIT")) { Exec("COMMIT"); return; }
        if (st[0].Is("ROLLBACK")) { Exec("ROLLBACK"); return; }
        if (st[0].Is("EXEC") || st[0].Is("EXECUTE")) { ExecProc(st, prms, results, depth); return; }
        if (st[0].Is("CREATE") && w1 == "TABLE")
        {
            var (sql, table, norms) = TSql.CreateTable(st);
            ExecSql(sql, null, null);
            if (norms.Count > 0)
            {
                string set = string.Join(", ", norms.Select(n => $"{n.Col} = {n.Fn}({n.Col})"));
                string tn = Regex.Replace(table, @"\W", "");
                foreach (var ev in new[] { "INSERT", "UPDATE" })
                    ExecSql($"CREATE TRIGGER \"__tsql_{ev}_{tn}\" AFTER {ev} ON {table} BEGIN UPDATE {table} SET {set} WHERE rowid = NEW.rowid; END", null, null);
            }
            _textCols = null;
            return;
        }
        if (st[0].Is("ALTER") || st[0].Is("DROP")) _textCols = null;
        ExecSql(TSql.Rewrite(st, p => prms != null && prms.TryGetValue(p.TrimStart('@'), out var v) && v is string, TextColumns()), prms, results);
    }

    // ---- stored procedures ---------------------------------------------------------------------

    void StoreProc(List<Tok> toks)
    {
        var (name, ps, body) = TSql.ParseProc(toks);
        Exec("CREATE TABLE IF NOT EXISTS __tsql_procs (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
        string pt = string.Join("\n", ps.Select(p => p.Name + "\t" + (p.Default == null ? "" : TSql.Join(p.Default))));
        ExecSql("INSERT OR REPLACE INTO __tsql_procs VALUES (@n, @p, @b)",
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["n"] = name, ["p"] = pt, ["b"] = body }, null);
    }

    (List<(string Name, List<Tok> Default)> Params, string Body) LoadProc(string name)
    {
        var r = new List<Result>();
        try
        {
            ExecSql("SELECT params, body FROM __tsql_procs WHERE name = @n",
                new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["n"] = name }, r);
        }
        catch (SqlError) { }
        if (r.Count == 0 || r[0].Rows.Count == 0) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        var ps = ((string)r[0].Rows[0][0]).Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(l => l.Split('\t')).Select(a => (a[0], a[1].Length == 0 ? null : TSql.Lex(a[1]))).ToList();
        return (ps, (string)r[0].Rows[0][1]);
    }

    /// <summary>EXEC name a, b, @p = c: the body with its parameters replaced by the arguments.</summary>
    void ExecProc(List<Tok> st, Dictionary<string, object> prms, List<Result> results, int depth)
    {
        int i = 1;
        if (st.Count > 2 && st[1].K == T.Param && st[2].Is("=")) i = 3;  // EXEC @ret = name
        if (i >= st.Count) throw new SqlError(102, "Incorrect syntax near 'EXEC'.");
        string name = st[i].Name;
        var (ps, body) = LoadProc(name);
        var args = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
        foreach (var p in ps) args[p.Name] = p.Default;
        var given = i + 1 < st.Count ? TSql.Split(st, i + 1) : new List<List<Tok>>();
        for (int k = 0; k < given.Count; k++)
        {
            var a = given[k];
            if (a.Count == 0) continue;
            // A named argument whose name is not a parameter is kept but never substituted, and
            // positional arguments may follow named ones; SQL Server rejects both calls with an
            // error.
            if (a.Count > 2 && a[0].K == T.Param && a[1].Is("=")) args[a[0].S] = a.Skip(2).ToList();
            else if (k < ps.Count) args[ps[k].Name] = a;
            else throw new SqlError(8144, $"Procedure or function {name} has too many arguments specified.");
        }
        RunBody(body, args, prms, results, depth);
    }

    void RunBody(string body, Dictionary<string, List<Tok>> args, Dictionary<string, object> prms, List<Result> results, int depth)
    {
        // The outermost procedure body runs at depth 0, so the tenth nested procedure call fails
        // here, whereas SQL Server allows 32 nesting levels before raising this error.
        if (depth > 8) throw new SqlError(217, "Maximum stored procedure nesting level exceeded.");
        foreach (var st in TSql.Statements(TSql.Lex(body)))
        {
            var sub = new List<Tok>();
            foreach (var t in st)
            {
                if (t.K != T.Param || !args.TryGetValue(t.S, out var a)) { sub.Add(t); continue; }
                // A parameter with no default that got no argument becomes NULL here, whereas SQL
                // Server fails the call because the procedure expects that parameter.
                if (a == null || a.Count == 0) sub.Add(new Tok(T.Word, "NULL"));
                else if (a.Count == 1) sub.Add(a[0]);
                else { sub.Add(new Tok(T.Op, "(")); sub.AddRange(a); sub.Add(new Tok(T.Op, ")")); }
            }
            Statement(sub, prms, results, depth + 1);
        }
    }

    // ---- SQLite execution ----------------------------------------------------------------------

    void ExecSql(string sql, Dictionary<string, object> prms, List<Result> results)
    {
        string rest = sql;
        while (!string.IsNullOrWhiteSpace(rest))
        {
            if (raw.sqlite3_prepare_v2(_db, rest, out sqlite3_stmt st, out string tail) != raw.SQLITE_OK) throw Error();
            rest = tail;
            if (st == null || st.IsInvalid) continue;
            using (st)
            {
                for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
                {
                    string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string() ?? "?";
                    if (prms == null || !prms.TryGetValue(name.TrimStart('@', ':', '$'), out var v))
                        throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");
                    Bind(st, i, v);
                }
                int n = raw.sqlite3_column_count(st), rc;
                var rows = new List<object[]>();
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                        row[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                            _ => null,
                        };
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Error();
                if (n > 0) { results?.Add(MakeResult(st, n, rows)); continue; }
                string kw = Regex.Match(raw.sqlite3_sql(st).utf8_to_string() ?? "", @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                byte cmd = kw switch { "INSERT" or "REPLACE" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
                if (cmd != 0) results?.Add(new Result { Count = raw.sqlite3_changes(_db), Cmd = cmd });
            }
        }
    }

    static void Bind(sqlite3_stmt st, int i, object v)
    {
        switch (v)
        {
            case null or DBNull: raw.sqlite3_bind_null(st, i); break;
            case string s: raw.sqlite3_bind_text(st, i, s); break;
            case bool b: raw.sqlite3_bind_int64(st, i, b ? 1 : 0); break;
            case long l: raw.sqlite3_bind_int64(st, i, l); break;
            case double d: raw.sqlite3_bind_double(st, i, d); break;
            case decimal m when m == decimal.Truncate(m) && m >= long.MinValue && m <= long.MaxValue: raw.sqlite3_bind_int64(st, i, (long)m); break;
            case decimal m: raw.sqlite3_bind_double(st, i, (double)m); break;
            case DateTime dt: raw.sqlite3_bind_text(st, i, Fmt(dt)); break;
            case Guid g: raw.sqlite3_bind_text(st, i, g.ToString("D").ToUpperInvariant()); break;
            case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
            default: raw.sqlite3_bind_text(st, i, Convert.ToString(v, Inv)); break;
        }
    }

    SqlError Error()
    {
        string m = raw.sqlite3_errmsg(_db).utf8_to_string() ?? "SQLite error";
        Match x;
        if ((x = Regex.Match(m, @"^no such table: (?:main\.)?(.+)$")).Success) return new SqlError(208, $"Invalid object name '{x.Groups[1].Value}'.");
        if ((x = Regex.Match(m, @"^no such column: (.+)$")).Success) return new SqlError(207, $"Invalid column name '{x.Groups[1].Value}'.");
        if ((x = Regex.Match(m, @"^NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlError(515, $"Cannot insert the value NULL into column '{x.Groups[2].Value}', table '{x.Groups[1].Value}'; column does not allow nulls.");
        if (m.StartsWith("UNIQUE constraint failed")) return new SqlError(2627, $"Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key ({m}).");
        if (m.Contains("syntax error")) return new SqlError(102, "Incorrect syntax (" + m + ").");
        if (m.Contains("database is locked")) return new SqlError(1222, "Lock request time out period exceeded.");
        return new SqlError(50000, m);
    }

    HashSet<string> TextColumns()
    {
        if (_textCols != null) return _textCols;
        var r = new List<Result>();
        ExecSql("SELECT p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table'", null, r);
        var text = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var other = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var row in r[0].Rows) (FromDecl((string)row[1]).Kind == Kind.Str ? text : other).Add((string)row[0]);
        text.ExceptWith(other);
        return _textCols = text;
    }

    // ---- result typing -------------------------------------------------------------------------

    static Result MakeResult(sqlite3_stmt st, int n, List<object[]> rows)
    {
        var cols = new Col[n];
        for (int i = 0; i < n; i++)
        {
            string decl = raw.sqlite3_column_decltype(st, i).utf8_to_string();
            cols[i] = decl != null ? FromDecl(decl) : Infer(rows, i);
            string name = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "";
            if (decl == null && !Regex.IsMatch(name, @"^[A-Za-z_]\w*$")) name = "";  // unnamed expression, as SQL Server
            cols[i].Name = name.Length > 128 ? name[..128] : name;
            foreach (var row in rows)
            {
                try { row[i] = Conv(row[i], cols[i]); }
                catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or SqlTypeException or ArgumentException)
                {
                    throw new SqlError(245, $"Conversion failed when converting the value '{row[i]}' of column '{cols[i].Name}' to data type {cols[i].Kind}.");
                }
                if (cols[i].Kind == Kind.Str && row[i] is string s && cols[i].Len >= 0 && s.Length > cols[i].Len) cols[i].Len = -1;
            }
        }
        return new Result { Cols = cols, Rows = rows, Count = rows.Count, Cmd = 0xC1 };
    }

    static readonly Regex DeclRx = new(@"^\s*(\w+)[^(]*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.Compiled);

    public static Col FromDecl(string decl)
    {
        var m = DeclRx.Match(decl ?? "");
        string b = m.Groups[1].Value.ToLowerInvariant(), a1 = m.Groups[2].Value, a2 = m.Groups[3].Value;
        int.TryParse(a1, out int n1);
        switch (b)
        {
            case "int": case "integer": return new Col { Kind = Kind.I4 };
            case "bigint": return new Col { Kind = Kind.I8 };
            case "smallint": return new Col { Kind = Kind.I2 };
            case "tinyint": return new Col { Kind = Kind.I1 };
            case "bit": return new Col { Kind = Kind.Bit };
            case "float": case "double": return new Col { Kind = n1 > 0 && n1 <= 24 ? Kind.F4 : Kind.F8 };
            case "real": return new Col { Kind = Kind.F4 };
            case "money": return new Col { Kind = Kind.Dec, Prec = 19, Scale = 4 };
            case "smallmoney": return new Col { Kind = Kind.Dec, Prec = 10, Scale = 4 };
            case "numeric": case "decimal":
                return new Col { Kind = Kind.Dec, Prec = (byte)(n1 is > 0 and <= 38 ? n1 : 18), Scale = (byte)(a2.Length > 0 ? int.Parse(a2) : 0) };
            // All date and time types come back as datetime (SqlDateTime), so date, datetime2 and
            // datetimeoffset have no type of their own and are held to datetime's range and
            // precision, unlike in SQL Server.
            case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": return new Col { Kind = Kind.Dt };
            case "uniqueidentifier": return new Col { Kind = Kind.Guid };
            case "binary": case "varbinary": case "image": case "blob": return new Col { Kind = Kind.Bin };
            default:
                bool sized = n1 > 0 && n1 <= 4000 && b is not ("text" or "ntext");
                // Lengths above 4000 count as max here, so varchar(8000) is reported as unbounded,
                // whereas SQL Server allows varchar and char up to 8000.
                return new Col { Kind = Kind.Str, Len = sized ? n1 : -1, Pad = sized && b is "char" or "nchar" };
        }
    }

    /// <summary>The type of an expression column (no declared type), from the values it holds.</summary>
    static readonly Regex DtRx = new(@"^\d{8} \d\d:\d\d:\d\d\.\d{3}$", RegexOptions.Compiled);

    static Col Infer(List<object[]> rows, int i)
    {
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        // An expression column is typed from the values it returns, so one with only nulls or no
        // rows comes back as int, whereas SQL Server types the column from the expression itself.
        if (vals.Count == 0 || vals.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue)) return new Col { Kind = Kind.I4 };
        if (vals.All(v => v is long)) return new Col { Kind = Kind.I8 };
        if (vals.All(v => v is long or double)) return new Col { Kind = Kind.F8 };
        if (vals.All(v => v is byte[])) return new Col { Kind = Kind.Bin };
        if (vals.All(v => v is string s && DtRx.IsMatch(s))) return new Col { Kind = Kind.Dt };  // getdate(), tsql_dt()
        return new Col { Kind = Kind.Str, Len = 4000 };
    }

    static object Conv(object v, Col c)
    {
        if (v == null) return null;
        string s = v as string;
        switch (c.Kind)
        {
            case Kind.I1: case Kind.I2: case Kind.I4: case Kind.I8:
                long l = v is long x ? x : v is double d ? checked((long)d) : (long)decimal.Parse(s.Trim(), NumberStyles.Float, Inv);
                long max = c.Kind switch { Kind.I1 => byte.MaxValue, Kind.I2 => short.MaxValue, Kind.I4 => int.MaxValue, _ => long.MaxValue };
                long min = c.Kind switch { Kind.I1 => 0, Kind.I2 => short.MinValue, Kind.I4 => int.MinValue, _ => long.MinValue };
                if (l > max || l < min) throw new OverflowException();
                return l;
            case Kind.Dec:
                decimal m = v is long y ? y : v is double e ? (decimal)e : decimal.Parse(s.Trim(), NumberStyles.Float, Inv);
                return SqlDecimal.ConvertToPrecScale(new SqlDecimal(Math.Round(m, c.Scale)), c.Prec, c.Scale);
            case Kind.F4: case Kind.F8:
                return v is long z ? z : v is double f ? f : double.Parse(s.Trim(), NumberStyles.Float, Inv);
            case Kind.Bit:
                return v is long b ? b != 0 : v is double g ? g != 0 : s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
            case Kind.Dt:
                return new SqlDateTime(ParseDt(s ?? Convert.ToString(v, Inv)) ?? throw new FormatException());
            case Kind.Guid:
                return v is byte[] gb && gb.Length == 16 ? new Guid(gb) : Guid.Parse(s);
            case Kind.Bin:
                return v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, Inv));
            default:
                s ??= v is byte[] h ? Convert.ToHexString(h) : Convert.ToString(v, Inv);
                return c.Pad && s.Length < c.Len ? s.PadRight(c.Len) : s;
        }
    }

    // ---- helpers for values and the registered functions ---------------------------------------

    static string Text(object v) => v switch { null or DBNull => null, string s => s, byte[] b => Encoding.UTF8.GetString(b), _ => Convert.ToString(v, Inv) };

    public static string Fmt(DateTime d) => d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyyMMdd", Inv) : d.ToString("yyyyMMdd HH:mm:ss.fff", Inv);

    static readonly string[] DtFormats =
    {
        "yyyyMMdd", "yyyyMMdd HH:mm:ss.fff", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
        "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd HH:mm:ss.FFFFFFF",
    };

    public static DateTime? ParseDt(string s)
    {
        if (s == null) return null;
        s = s.Trim();
        if (DateTime.TryParseExact(s, DtFormats, Inv, DateTimeStyles.None, out var d)) return d;
        return DateTime.TryParse(s, Inv, DateTimeStyles.None, out d) ? d : null;
    }

    static object Like(object pattern, object value, string escape)
    {
        string p = Text(pattern), v = Text(value);
        if (p == null || v == null) return null;
        var rx = LikeCache.GetOrAdd(escape + "\u0001" + p, _ =>
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                if (escape != null && escape.Length == 1 && c == escape[0] && i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString()));
                else if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (c == '[' && p.IndexOf(']', i + 1) is int e && e > i + 1)
                {
                    string set = p[(i + 1)..e];
                    sb.Append('[').Append(set[0] == '^' ? "^" + set[1..].Replace("\\", "\\\\") : set.Replace("\\", "\\\\")).Append(']');
                    i = e;
                }
                else sb.Append(Regex.Escape(c.ToString()));
            }
            return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        });
        return rx.IsMatch(v) ? 1L : 0L;
    }
}
