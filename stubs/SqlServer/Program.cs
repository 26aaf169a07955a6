// Stand-in for SQL Server for this project's tests and local runs (SQL Server can't run here).
// A TDS 7.4 listener on 127.0.0.1 for the SqlClient of Mono 6.8 that keeps one SQLite file per
// catalog and runs the T-SQL this code base sends, rewritten where SQLite differs
// (Tds.cs: protocol; Engine.cs: execution on SQLite; TSql.cs: tokenizer and rewrites).
//
// Command line:
//   dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --port 14330 --data /tmp/sqldata
//          [--init Komax=db/komax.sql] [--init Globe=db/globe.sql] [--init Raporty=db/raporty.sql]
//   --port N             TCP port, bound on 127.0.0.1 only (default 14330)
//   --data DIR           folder of the SQLite files, one <Catalog>.db per catalog (created if missing)
//   --init CATALOG=FILE  delete <Catalog>.db, create it anew and run FILE in it: T-SQL batches split
//                        on lines "GO"; repeatable; a failing batch ends the program with exit code 1
// The LOGIN7 database (Initial Catalog) picks the file, case-insensitively; a catalog with no file
// fails the login (error 4060). Any user and password are accepted (SQL login only).
// Ready: one line "SqlServer stand-in listening on 127.0.0.1:<port>" on stdout.
// Stop: SIGTERM or SIGINT (kill <pid>, Ctrl+C).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn;

static class Program
{
    public static string DataDir;

    static int Main(string[] args)
    {
        int port = 14330;
        var inits = new List<(string Catalog, string File)>();
        for (int i = 0; i < args.Length; i++)
        {
            string v = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--port": port = int.Parse(v); i++; break;
                case "--data": DataDir = v; i++; break;
                case "--init":
                    int eq = v?.IndexOf('=') ?? -1;
                    if (eq <= 0) return Usage("--init needs CATALOG=FILE");
                    inits.Add((v[..eq], v[(eq + 1)..])); i++; break;
                default: return Usage("unknown argument " + args[i]);
            }
        }
        if (DataDir == null) return Usage("--data is required");
        Directory.CreateDirectory(DataDir);

        foreach (var (catalog, file) in inits)
        {
            foreach (var f in Directory.GetFiles(DataDir))
            {
                string n = Path.GetFileName(f);
                foreach (var ext in new[] { ".db", ".db-wal", ".db-shm", ".db-journal" })
                    if (n.Equals(catalog + ext, StringComparison.OrdinalIgnoreCase)) File.Delete(f);
            }
            string script = File.ReadAllText(file);
            string[] batches = Regex.Split(script, @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            using var e = new Engine(Path.Combine(DataDir, catalog + ".db"));
            for (int b = 0; b < batches.Length; b++)
            {
                try { e.Run(batches[b], null, new List<Result>()); }
                catch (SqlError ex)
                {
                    Console.Error.WriteLine($"init {catalog}: {file}, batch {b + 1}: error {ex.Number}: {ex.Message}");
                    return 1;
                }
            }
        }

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SqlServer stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            Socket s = listener.AcceptSocket();
            s.NoDelay = true;
            new Thread(() => new Session(s).Run()) { IsBackground = true }.Start();
        }
    }

    /// <summary>The SQLite file of a catalog (case-insensitive), or null when there is none.</summary>
    public static string Resolve(string catalog)
    {
        if (string.IsNullOrEmpty(catalog)) return null;
        foreach (var f in Directory.GetFiles(DataDir, "*.db"))
            if (Path.GetFileNameWithoutExtension(f).Equals(catalog, StringComparison.OrdinalIgnoreCase)) return f;
        return null;
    }

    static int Usage(string why)
    {
        Console.Error.WriteLine(why + "\nusage: SqlServer --port N --data DIR [--init CATALOG=FILE]...");
        return 2;
    }
}
