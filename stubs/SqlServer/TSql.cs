// Stand-in for SQL Server for this project's tests and local runs: a small T-SQL tokenizer and the
// rewrites that turn the statements this code base sends into SQLite statements. Rewrites work on
// tokens, so string literals are never touched.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn;

enum T { Word, Num, Str, Param, Quoted, Op }

readonly record struct Tok(T K, string S)
{
    public bool Is(string x) => (K == T.Word || K == T.Op) && string.Equals(S, x, StringComparison.OrdinalIgnoreCase);
    public string Name => K == T.Quoted ? S[1..^1].Replace("\"\"", "\"") : S;
}

static class TSql
{
    public const string Version = "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64) - stand-in on SQLite for tests";

    public static List<Tok> Lex(string s)
    {
        var l = new List<Tok>();
        int i = 0, n = s.Length;
        char At(int k) => k < n ? s[k] : '\0';
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(i + 1) == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && At(i + 1) == '*')
            {
                int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = e < 0 ? n : e + 2; continue;
            }
            // The N prefix is dropped, so N'...' and '...' give the same token; in SQL Server the
            // first is nvarchar and the second varchar.
            if ((c == 'N' || c == 'n') && At(i + 1) == '\'') { i++; c = '\''; }
            int j = i + 1;
            if (c == '\'' || c == '"' || c == '[')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                for (; ; j++)
                {
                    if (j >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + s[i..] + "'.");
                    if (s[j] == close) { if (At(j + 1) == close) { sb.Append(close); j++; continue; } break; }
                    sb.Append(s[j]);
                }
                string v = sb.ToString();
                l.Add(c == '\'' ? new Tok(T.Str, "'" + v.Replace("'", "''") + "'") : new Tok(T.Quoted, "\"" + v.Replace("\"", "\"\"") + "\""));
                i = j + 1; continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] is '_' or '@' or '#' or '$')) j++;
                l.Add(new Tok(c == '@' ? T.Param : T.Word, s[i..j])); i = j; continue;
            }
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(i + 1))))
            {
                while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                if (j < n && (s[j] == 'e' || s[j] == 'E') && (char.IsDigit(At(j + 1)) || ((At(j + 1) is '+' or '-') && char.IsDigit(At(j + 2)))))
                { j += 2; while (j < n && char.IsDigit(s[j])) j++; }
                l.Add(new Tok(T.Num, s[i..j])); i = j; continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<=" or ">=" or "<>" or "!=" or "||" or "!<" or "!>") { l.Add(new Tok(T.Op, two)); i += 2; continue; }
            l.Add(new Tok(T.Op, c.ToString())); i++;
        }
        // The schema prefix "dbo." means nothing to SQLite (it would be read as a database name).
        for (int k = l.Count - 2; k >= 0; k--)
            if (l[k + 1].Is(".") && l[k].Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && l[k].K is T.Word or T.Quoted) l.RemoveRange(k, 2);
        // CLUSTERED and NONCLUSTERED are removed wherever they appear, so the index kind that SQL
        // Server honours has no effect here.
        l.RemoveAll(t => t.Is("CLUSTERED") || t.Is("NONCLUSTERED"));
        return l;
    }

    public static string Join(IEnumerable<Tok> t) => string.Join(" ", t.Select(x => x.S));

    /// <summary>Index of the ")" matching the "(" at <paramref name="open"/>.</summary>
    public static int Match(List<Tok> t, int open)
    {
        int d = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].Is("(")) d++;
            else if (t[i].Is(")") && --d == 0) return i;
        }
        throw new SqlError(102, "Incorrect syntax: missing ')'.");
    }

    /// <summary>Splits t[from..to) on commas (or <paramref name="sep"/>) outside parentheses.</summary>
    public static List<List<Tok>> Split(List<Tok> t, int from = 0, int to = -1, string sep = ",")
    {
        var r = new List<List<Tok>> { new() };
        int d = 0;
        for (int i = from; i < (to < 0 ? t.Count : to); i++)
        {
            if (t[i].Is("(")) d++;
            if (t[i].Is(")")) d--;
            if (d == 0 && t[i].Is(sep)) { r.Add(new()); continue; }
            r[^1].Add(t[i]);
        }
        return r;
    }

    public static List<List<Tok>> Statements(List<Tok> t) => Split(t, sep: ";").Where(x => x.Count > 0).ToList();

    public static bool IsCreateProc(List<Tok> t) =>
        t.Count > 3 && (t[0].Is("CREATE") || t[0].Is("ALTER")) &&
        (t[1].Is("PROC") || t[1].Is("PROCEDURE") || (t[1].Is("OR") && (t[3].Is("PROC") || t[3].Is("PROCEDURE"))));

    /// <summary>CREATE PROCEDURE name @p type [= default], ... AS body → name, parameters, body text.</summary>
    public static (string Name, List<(string Name, List<Tok> Default)> Params, string Body) ParseProc(List<Tok> t)
    {
        int i = t[1].Is("OR") ? 4 : 2;
        string name = t[i++].Name;
        int a = i, d = 0;
        for (; a < t.Count; a++)
        {
            if (t[a].Is("(")) d++;
            if (t[a].Is(")")) d--;
            if (d == 0 && t[a].Is("AS")) break;
        }
        if (a >= t.Count) throw new SqlError(102, "Incorrect syntax near CREATE PROCEDURE: AS expected.");
        var head = t.GetRange(i, a - i);
        if (head.Count > 0 && head[0].Is("(")) head = head.GetRange(1, head.Count - 2);
        var ps = new List<(string, List<Tok>)>();
        foreach (var p in Split(head))
        {
            if (p.Count == 0 || p[0].K != T.Param) continue;
            int eq = p.FindIndex(x => x.Is("="));
            ps.Add((p[0].S, eq < 0 ? null : p.Skip(eq + 1).TakeWhile(x => !x.Is("OUTPUT") && !x.Is("OUT") && !x.Is("READONLY")).ToList()));
        }
        var body = t.GetRange(a + 1, t.Count - a - 1);
        if (body.Count > 1 && body[0].Is("BEGIN") && body[^1].Is("END")) body = body.GetRange(1, body.Count - 2);
        return (name, ps, Join(body));
    }

    /// <summary>
    /// CREATE TABLE with T-SQL types → SQLite. The declared type text is kept (it gives the
    /// result metadata); date and guid types get a second word "text" for TEXT affinity, char
    /// types and guids get the case-insensitive, trailing-space-blind collation TSQL, "(max)" is
    /// dropped, IDENTITY and ROWGUIDCOL are dropped, DEFAULT f() becomes DEFAULT (f()).
    /// Returns the columns whose values a trigger has to normalise (dates, guids).
    /// </summary>
    public static (string Sql, string Table, List<(string Col, string Fn)> Norms) CreateTable(List<Tok> t)
    {
        int i = 2;
        var name = new List<Tok>();
        while (i < t.Count && !t[i].Is("(")) name.Add(t[i++]);
        if (i >= t.Count) throw new SqlError(102, "Incorrect syntax near CREATE TABLE.");
        int close = Match(t, i);
        var parts = new List<string>();
        var norms = new List<(string, string)>();
        foreach (var def in Split(t, i + 1, close))
        {
            // Inline INDEX definitions are skipped and no index is created for them, unlike SQL
            // Server.
            if (def.Count == 0 || def[0].Is("INDEX")) continue;
            if (def[0].Is("CONSTRAINT") || def[0].Is("PRIMARY") || def[0].Is("UNIQUE") || def[0].Is("FOREIGN") || def[0].Is("CHECK"))
            { parts.Add(Join(def)); continue; }
            var sb = new StringBuilder(def[0].S);
            int j = 1;
            if (def.Count > 1)
            {
                string b = def[1].S.ToLowerInvariant(), args = "";
                j = 2;
                if (j < def.Count && def[j].Is("("))
                {
                    int m = Match(def, j);
                    var inner = def.GetRange(j + 1, m - j - 1);
                    // Lengths other than max stay in the type text, but SQLite does not enforce
                    // them, so a too-long value is stored whole where SQL Server raises a
                    // truncation error.
                    if (!inner.Any(x => x.Is("MAX"))) args = "(" + string.Concat(inner.Select(x => x.S)) + ")";
                    j = m + 1;
                }
                bool dt = b is "datetime" or "smalldatetime" or "date" or "datetime2" or "datetimeoffset";
                bool guid = b == "uniqueidentifier";
                bool chr = b is "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "sysname";
                sb.Append(' ').Append(def[1].S).Append(dt || guid ? " text" : "").Append(args).Append(chr || guid ? " COLLATE TSQL" : "");
                if (dt) norms.Add((def[0].S, "tsql_dt"));
                if (guid) norms.Add((def[0].S, "tsql_guid"));
            }
            for (; j < def.Count; j++)
            {
                if (def[j].Is("ROWGUIDCOL")) continue;
                if (def[j].Is("IDENTITY")) { if (j + 1 < def.Count && def[j + 1].Is("(")) j = Match(def, j + 1); continue; }
                sb.Append(' ').Append(def[j].S);
                if (def[j].Is("DEFAULT") && j + 2 < def.Count && def[j + 1].K == T.Word && def[j + 2].Is("("))
                {
                    int m = Match(def, j + 2);
                    sb.Append(" (").Append(Join(def.GetRange(j + 1, m - j))).Append(')');
                    j = m;
                }
            }
            parts.Add(sb.ToString());
        }
        string table = Join(name);
        return ("CREATE TABLE " + table + " (" + string.Join(", ", parts) + ")", table, norms);
    }

    /// <summary>The rewrites of an ordinary statement (SELECT, INSERT, UPDATE, DELETE, ...).</summary>
    public static string Rewrite(List<Tok> st, Func<string, bool> isStringParam, ISet<string> textColumns)
    {
        var t = new List<Tok>(st);
        for (int i = 0; i < t.Count; i++)
        {
            Tok k = t[i];
            bool call = i + 1 < t.Count && t[i + 1].Is("(");
            // @@ROWCOUNT maps to SQLite changes(), which counts only rows changed by the last
            // INSERT, UPDATE or DELETE; SQL Server's @@ROWCOUNT also counts rows a SELECT
            // returned.
            if (k.K == T.Param && k.S.Equals("@@VERSION", StringComparison.OrdinalIgnoreCase)) t[i] = new Tok(T.Str, "'" + Version + "'");
            else if (k.K == T.Param && k.S.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase)) t[i] = new Tok(T.Word, "changes()");
            else if (k.Is("CURRENT_TIMESTAMP")) t[i] = new Tok(T.Word, "getdate()");
            else if (k.Is("ISNULL") && call) t[i] = new Tok(T.Word, "ifnull");
            else if (k.Is("WITH") && call && i + 3 < t.Count && t[i + 2].Is("NOLOCK") && t[i + 3].Is(")")) { t.RemoveRange(i, 4); i--; }
            else if (k.Is("CAST") && call)
            {
                // CAST(x AS DATE) → tsql_date(x) ('yyyyMMdd'); CAST(x AS DATETIME) → tsql_dt(x).
                int m = Match(t, i + 1), a = m - 1;
                while (a > i + 1 && !t[a].Is("AS")) a--;
                string ty = a + 1 < m ? t[a + 1].S.ToLowerInvariant() : "";
                string fn = ty == "date" ? "tsql_date" : ty is "datetime" or "smalldatetime" or "datetime2" ? "tsql_dt"
                    : ty == "uniqueidentifier" ? "tsql_guid" : null;
                if (fn != null) { t.RemoveRange(a, m - a); t[i] = new Tok(T.Word, fn); }
                else if (t.GetRange(a, m - a).Any(x => x.Is("MAX"))) { t.RemoveRange(a + 2, m - a - 2); }
            }
        }
        // SELECT [DISTINCT] TOP (n) | TOP n ... → ... LIMIT n at the end of that query.
        for (int i = 1; i < t.Count; i++)
        {
            if (!t[i].Is("TOP") || !(t[i - 1].Is("SELECT") || t[i - 1].Is("DISTINCT") || t[i - 1].Is("ALL"))) continue;
            int end = t[i + 1].Is("(") ? Match(t, i + 1) : i + 1;
            var n = t.GetRange(i + 1, end - i);
            t.RemoveRange(i, end - i + 1);
            int d = 0, at = i;
            for (; at < t.Count; at++)
            {
                if (t[at].Is("(")) d++;
                if (t[at].Is(")") && d-- == 0) break;
            }
            t.Insert(at, new Tok(T.Word, "LIMIT " + Join(n)));
        }
        // a + b → a || b when an operand is a string literal, a string parameter or a text column.
        bool IsStr(int k) => k >= 0 && k < t.Count && (t[k].K == T.Str || (t[k].K == T.Param && isStringParam(t[k].S))
            || (t[k].K is T.Word or T.Quoted && textColumns.Contains(t[k].Name)));
        for (int i = 1; i + 1 < t.Count; i++)
        {
            if (!t[i].Is("+")) continue;
            Tok p = t[i - 1];
            if (!(p.K is T.Str or T.Num or T.Param or T.Word or T.Quoted || p.Is(")"))) continue;
            int r = i + 2 < t.Count && t[i + 2].Is(".") ? i + 3 : i + 1;
            if (IsStr(i - 1) || IsStr(r)) t[i] = new Tok(T.Op, "||");
        }
        return Join(t);
    }
}
