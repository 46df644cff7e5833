// SQL Server stand-in (for Microsoft SQL Server, database AX9SQL): a small working replacement that listens on
// 127.0.0.1, speaks TDS to System.Data.SqlClient, reads T-SQL with ScriptDom and stores and queries in SQLite.
// Settings: --port N (default 14330), --db FILE (SQLite file, default ax9sql.db), --init SCRIPT (T-SQL run at
// start into a new database file; an existing file is replaced).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 14330; string db = "ax9sql.db", init = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = args[i + 1]; break;
                    case "--init": init = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: SqlServerStandIn [--port N] [--db FILE] [--init SCRIPT]"); return 2;
                }
            db = Path.GetFullPath(db);
            var cat = new Catalog();
            if (init != null)
                foreach (var f in new[] { db, db + "-wal", db + "-shm" }) File.Delete(f);
            Session.OpenDb(db);
            var boot = new Session(cat); Session.Current = boot;
            boot.LoadCatalog();
            if (init != null)
            {
                boot.Init = true;
                try { boot.RunBatch(File.ReadAllText(init), null, false); }
                catch (SqlError e) { Console.Error.WriteLine("init script: " + e.Message); return 1; }
                Console.WriteLine("ran " + init);
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SqlServerStandIn listening on 127.0.0.1:" + port + ", database file " + db);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    Session s = null;
                    try { s = new Session(cat); new TdsSession(client, s).Run(); }
                    catch (Exception e) { Console.Error.WriteLine("session ended: " + e.Message); }
                    finally { lock (Session.Gate) try { s?.ResetConnection(); } catch { } client.Close(); }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
