// Part of the SQL Server stand-in: runs T-SQL batches, stored procedures and functions statement by
// statement over SQLite, and keeps the catalog (column types, procedures, functions) SQLite lacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class Var { public SqlType Type; public object Value; }
    class ReturnSignal : Exception { public object Value; }
    class BreakSignal : Exception { }
    class ContinueSignal : Exception { }

    /// <summary>Column types, procedures and functions; kept as T-SQL text in the table __tsql.</summary>
    class Catalog
    {
        readonly Dictionary<string, List<(string, SqlType)>> tables = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, ProcedureStatementBody> procs = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, FunctionStatementBody> funcs = new(StringComparer.OrdinalIgnoreCase);
        public int Version;

        public List<(string, SqlType)> Columns(string name, Session s)
        {
            if (name.StartsWith("#") || name.StartsWith("@")) return s.Temp.TryGetValue(name, out var t) ? t : null;
            lock (this) return tables.TryGetValue(name, out var c) ? c : null;
        }
        public void SetTable(string name, List<(string, SqlType)> cols) { lock (this) { if (cols == null) tables.Remove(name); else tables[name] = cols; } }
        public ProcedureStatementBody Proc(string name) { lock (this) return procs.TryGetValue(name, out var p) ? p : null; }
        public FunctionStatementBody Function(string name) { lock (this) return funcs.TryGetValue(name, out var f) ? f : null; }
        public List<FunctionStatementBody> Functions() { lock (this) return funcs.Values.ToList(); }
        public void SetProc(string name, ProcedureStatementBody p) { lock (this) { if (p == null) procs.Remove(name); else procs[name] = p; Version++; } }
        public void SetFunction(string name, FunctionStatementBody f) { lock (this) { if (f == null) funcs.Remove(name); else funcs[name] = f; Version++; } }

        public static SqlType TypeOf(DataTypeReference d)
        {
            if (d is XmlDataTypeReference) return new SqlType("xml");
            if (d is SqlDataTypeReference s)
            {
                var t = new SqlType(s.SqlDataTypeOption.ToString());
                if (t.Name == "char" || t.Name == "varchar" || t.Name == "nchar" || t.Name == "nvarchar" || t.Name == "binary" || t.Name == "varbinary")
                    t.Len = s.Parameters.Count > 0 && s.Parameters[0] is IntegerLiteral l ? int.Parse(l.Value) : s.Parameters.Count > 0 ? -1 : (t.Name.Contains("var") ? 30 : 1);
                if (t.Name is "decimal" or "numeric")
                {
                    t.Prec = s.Parameters.Count > 0 ? int.Parse(s.Parameters[0].Value) : 18; t.Scale = s.Parameters.Count > 1 ? int.Parse(s.Parameters[1].Value) : 0;
                }
                return t;
            }
            var n = d.Name.BaseIdentifier.Value.ToLowerInvariant();
            // Type names other than sysname are taken as the lowercased name with length -1. They
            // are not resolved to a base type as SQL Server resolves alias types.
            return new SqlType(n == "sysname" ? "nvarchar" : n, n == "sysname" ? 128 : -1);
        }

        public static SqlType ParseTypeName(string s)
        {
            var m = Regex.Match(s, @"^(\w+)(?:\((\d+)(?:,(\d+))?\))?$");
            var t = new SqlType(m.Groups[1].Value);
            if (m.Groups[2].Success) { if (t.Name is "decimal" or "numeric") { t.Prec = int.Parse(m.Groups[2].Value); t.Scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0; } else t.Len = int.Parse(m.Groups[2].Value); }
            return t;
        }
    }

    /// <summary>One client's state: its SQLite connection, variables, transaction count.</summary>
    class Session
    {
        // All clients share one SQLite connection and take turns, one request at a time (Gate), so that a
        // client writing while another holds a transaction (a log entry in the middle of a load) never waits
        // on SQLite's single writer lock. Each client's transaction is a savepoint in the one SQLite transaction.
        public static SqliteConnection Db;
        public static readonly object Gate = new();
        public static Session Current;
        /// <summary>
        /// Sharing one SQLite transaction also means that a client's uncommitted writes are seen at
        /// once by every other client. This is unlike SQL Server's default read-committed
        /// isolation.
        /// </summary>
        static readonly List<(Session s, string sp, bool done)> open = new();
        static int spSeq;
        public readonly Catalog Cat;
        public TdsSession Tds;
        public string User = "", Database = "";
        public long RowCount; public int LastError, TranCount;
        public bool Init; // running the start script: unsupported statements are skipped with a warning
        public readonly Dictionary<string, List<(string, SqlType)>> Temp = new(StringComparer.OrdinalIgnoreCase);
        readonly List<string> savepoints = new();
        Dictionary<string, Var> vars = new(StringComparer.OrdinalIgnoreCase);
        int depth, funcVersion = -1; bool noCount;

        public static void OpenDb(string dbPath)
        {
            Db = new SqliteConnection("Data Source=" + dbPath + ";Pooling=False;Default Timeout=60");
            Db.Open();
            using (var c = Db.CreateCommand()) { c.CommandText = "PRAGMA journal_mode=WAL; PRAGMA busy_timeout=60000;"; c.ExecuteNonQuery(); }
            Values.Register(Db);
        }

        public Session(Catalog cat) { Cat = cat; }

        void Run(string sql) { using var c = Db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

        public SqlType VarType(string name) => vars.TryGetValue(name, out var v) ? v.Type : null;

        public static TSqlFragment Parse(string sql)
        {
            var p = new TSql160Parser(true);
            var f = p.Parse(new StringReader(sql), out var errs);
            if (errs.Count > 0) throw new SqlError(errs[0].Message + " (line " + errs[0].Line + ")", 102, 15);
            return f;
        }

        void SyncFunctions()
        {
            if (funcVersion == Cat.Version) return;
            funcVersion = Cat.Version;
            foreach (var f in Cat.Functions())
            {
                var fn = f;
                Db.CreateFunction(Translator.Name(fn.Name), (object[] a) => Current.CallFunction(fn, a), false);
            }
        }

        // ---------- entry points from TDS ----------
        public void RunBatch(string sql, Dictionary<string, Var> withVars, bool inProc)
        {
            SyncFunctions();
            var script = (TSqlScript)Parse(sql);
            var saved = vars; int savedDepth = depth;
            foreach (var batch in script.Batches)
            {
                vars = withVars ?? new(StringComparer.OrdinalIgnoreCase);
                try { Block(batch.Statements); }
                catch (ReturnSignal) { }
                catch (SqliteException e) { throw Map(e); }
                finally { vars = saved; depth = savedDepth; }
            }
        }

        public int ExecuteSql(List<TdsSession.Param> ps)
        {
            var v = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in ps.Skip(2)) v[p.Name] = new Var { Type = p.Type, Value = Values.ToDb(p.Value) };
            RunBatch(Values.ToStr(ps[0].Value), v, false);
            foreach (var p in ps.Skip(2)) if (p.Output) p.Value = v[p.Name].Value;
            return 0;
        }

        public int ExecProcedure(string name, List<TdsSession.Param> ps)
        {
            SyncFunctions();
            if (name.Contains('.')) name = name.Substring(name.LastIndexOf('.') + 1);
            name = name.Trim('[', ']');
            var args = ps.Select(p => (p.Name, (object)Values.ToDb(p.Value), p.Output)).ToList();
            try
            {
                var outs = CallProc(name, args, out int status);
                for (int i = 0; i < ps.Count; i++) if (ps[i].Output) ps[i].Value = outs[i];
                return status;
            }
            catch (SqliteException e) { throw Map(e); }
        }

        static SqlError Map(SqliteException e)
        {
            string m = e.Message;
            // Constraint errors are told apart only by SQLite's message text. Any UNIQUE violation
            // gives 2627, even where SQL Server would give 2601 for a unique index. Every
            // unrecognised SQLite error gives 50000.
            int n = m.Contains("UNIQUE constraint") ? 2627 : m.Contains("NOT NULL constraint") ? 515 : m.Contains("FOREIGN KEY") ? 547 : 50000;
            return new SqlError(Regex.Replace(m, @"^SQLite Error \d+: '(.*)'\.$", "$1", RegexOptions.Singleline), n);
        }

        public void BeginTran()
        {
            if (TranCount++ > 0) return;
            var sp = "tran" + ++spSeq; Run("SAVEPOINT [" + sp + "]"); open.Add((this, sp, false));
        }
        public void CommitAll() { if (TranCount > 0) End(false); }
        public void RollbackAll() { if (TranCount > 0) End(true); }
        void End(bool rollback)
        {
            TranCount = 0; savepoints.Clear();
            int i = open.FindIndex(o => o.s == this);
            if (rollback && i == open.Count - 1) Run("ROLLBACK TO [" + open[i].sp + "]");
            else if (rollback) Console.Error.WriteLine("rollback of a transaction with another client's transaction inside it: its changes stay");
            open[i] = (this, open[i].sp, true);
            while (open.Count > 0 && open[^1].done) { Run("RELEASE [" + open[^1].sp + "]"); open.RemoveAt(open.Count - 1); }
        }
        public void ResetConnection()
        {
            RollbackAll();
            foreach (var t in Temp.Keys.ToList()) { Run("DROP TABLE IF EXISTS temp.[" + t + "]"); }
            Temp.Clear(); noCount = false;
        }

        // ---------- procedures and functions ----------
        List<object> CallProc(string name, List<(string name, object value, bool output)> args, out int status)
        {
            var proc = Cat.Proc(name) ?? throw new SqlError("Could not find stored procedure '" + name + "'.", 2812);
            var frame = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            var map = new int[args.Count];
            for (int i = 0; i < proc.Parameters.Count; i++)
            {
                var pd = proc.Parameters[i]; var t = Catalog.TypeOf(pd.DataType);
                int ai = args.FindIndex(a => a.name != null && a.name != "" && a.name.Equals(pd.VariableName.Value, StringComparison.OrdinalIgnoreCase));
                if (ai < 0 && i < args.Count && string.IsNullOrEmpty(args[i].name)) ai = i;
                object val = ai >= 0 ? args[ai].value : pd.Value != null ? Eval(pd.Value) : throw new SqlError("Procedure or function '" + name + "' expects parameter '" + pd.VariableName.Value + "', which was not supplied.", 201);
                frame[pd.VariableName.Value] = new Var { Type = t, Value = Values.Cast(val, t) };
                if (ai >= 0) map[ai] = i + 1;
            }
            // Only named arguments are checked here. Positional arguments beyond the procedure's
            // parameters are ignored, where SQL Server raises a too-many-arguments error.
            for (int i = 0; i < args.Count; i++)
                if (map[i] == 0 && !string.IsNullOrEmpty(args[i].name))
                    throw new SqlError("Procedure or function " + name + " has too many arguments specified / no parameter " + args[i].name, 8144);
            status = 0;
            var saved = vars; bool savedNoCount = noCount; vars = frame; depth++;
            try { Block(proc.StatementList?.Statements); }
            catch (ReturnSignal r) { status = r.Value == null ? 0 : (int)Values.ToLong(r.Value); }
            finally { vars = saved; depth--; noCount = savedNoCount; DropTableVars(frame); }
            return args.Select((a, i) => map[i] > 0 ? frame[proc.Parameters[map[i] - 1].VariableName.Value].Value : a.value).ToList();
        }

        object CallFunction(FunctionStatementBody fn, object[] a)
        {
            var frame = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < fn.Parameters.Count; i++)
            {
                var t = Catalog.TypeOf(fn.Parameters[i].DataType);
                // Missing arguments become NULL and extra ones are dropped. SQL Server rejects a
                // function call with the wrong number of arguments.
                frame[fn.Parameters[i].VariableName.Value] = new Var { Type = t, Value = Values.Cast(i < a.Length ? a[i] : null, t) };
            }
            var saved = vars; var savedTds = Tds; var savedCap = captured; vars = frame; Tds = null; captured = null; depth++;
            try { Block(fn.StatementList?.Statements); return null; }
            catch (ReturnSignal r) { return fn.ReturnType is ScalarFunctionReturnType st ? Values.Cast(r.Value, Catalog.TypeOf(st.DataType)) : r.Value; }
            finally { vars = saved; Tds = savedTds; captured = savedCap; depth--; }
        }

        void DropTableVars(Dictionary<string, Var> frame)
        {
            foreach (var k in frame.Where(kv => kv.Value.Type.Name == "table").Select(kv => kv.Key)) { Run("DROP TABLE IF EXISTS temp.[" + k + "]"); Temp.Remove(k); }
        }

        // ---------- statements ----------
        void Block(IEnumerable<TSqlStatement> sts)
        {
            if (sts == null) return;
            foreach (var s in sts)
            {
                if (!Init || depth > 0) { Exec(s); continue; }
                try { Exec(s); } // the start script goes on past a failing statement, as sqlcmd does
                catch (Exception e) when (e is SqlError || e is SqliteException) { Console.Error.WriteLine("init script line " + s.StartLine + ": " + e.Message); }
            }
        }

        void Done(byte cmd, long rows, bool count = true)
        {
            if (Tds == null) return;
            Tds.Done(depth > 0 ? (byte)0xFF : (byte)0xFD, (ushort)(count && !noCount ? 0x11 : 0x01), cmd, rows);
        }

        SqliteCommand Cmd(string sql, Translator tr)
        {
            var c = Db.CreateCommand(); c.CommandText = sql;
            foreach (var v in tr.Vars)
            {
                if (!vars.TryGetValue(v, out var val)) throw new SqlError("Must declare the scalar variable \"" + v + "\".", 137);
                c.Parameters.AddWithValue(v, Values.ToDb(val.Value) ?? DBNull.Value);
            }
            return c;
        }

        int NonQuery(string sql, Translator tr) { using var c = Cmd(sql, tr); int n = c.ExecuteNonQuery(); RowCount = n; return n; }

        ResultSet Query(string sql, Translator tr, List<Column> hints)
        {
            using var c = Cmd(sql, tr);
            using var r = c.ExecuteReader();
            var rs = new ResultSet();
            bool useHints = hints != null && hints.Count == r.FieldCount;
            for (int i = 0; i < r.FieldCount; i++)
                rs.Columns.Add(new Column { Name = useHints && hints[i].Name != null ? hints[i].Name : r.GetName(i), Type = useHints ? hints[i].Type : null });
            for (int i = 0; i < r.FieldCount; i++)
                if (rs.Columns[i].Type == null) { try { var d = r.GetDataTypeName(i); if (!string.IsNullOrEmpty(d) && d.ToUpperInvariant() is not ("INTEGER" or "TEXT" or "REAL" or "BLOB")) rs.Columns[i].Type = Catalog.ParseTypeName(Regex.Replace(d, @"\s", "")); } catch { } }
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rs.Rows.Add(row);
            }
            for (int i = 0; i < rs.Columns.Count; i++)
                if (rs.Columns[i].Type == null)
                {
                    var vs = rs.Rows.Select(x => x[i]).Where(x => x != null).ToList();
                    // Columns with no declared type get one from the values SQLite returned, so
                    // the same query can report different types on different calls. No non-null
                    // values gives int. All integers within int range gives int, while 1 and
                    // 3000000000 together give bigint. Integers mixed with reals give float, all
                    // blobs give varbinary, and anything else gives nvarchar.
                    rs.Columns[i].Type = vs.Count == 0 ? new SqlType("int") : vs.All(x => x is long) ? new SqlType(vs.All(x => (long)x is >= int.MinValue and <= int.MaxValue) ? "int" : "bigint")
                        : vs.All(x => x is long || x is double) ? new SqlType("float") : vs.All(x => x is byte[]) ? new SqlType("varbinary") : new SqlType("nvarchar");
                }
            RowCount = rs.Rows.Count;
            return rs;
        }

        object Eval(ScalarExpression e)
        {
            switch (e)
            {
                case null: return null;
                case IntegerLiteral i: return long.Parse(i.Value);
                case StringLiteral s: return s.Value;
                case NullLiteral: return null;
                case VariableReference v: return vars.TryGetValue(v.Name, out var x) ? x.Value : throw new SqlError("Must declare the scalar variable \"" + v.Name + "\".", 137);
            }
            var tr = new Translator(this);
            var sql = "SELECT " + tr.Expr(e);
            using var c = Cmd(sql, tr);
            var r = c.ExecuteScalar();
            return r is DBNull ? null : r;
        }

        bool Test(BooleanExpression b)
        {
            var tr = new Translator(this);
            using var c = Cmd("SELECT CASE WHEN " + tr.Bool(b) + " THEN 1 ELSE 0 END", tr);
            return Convert.ToInt64(c.ExecuteScalar()) == 1;
        }

        void Assign(string name, object value, AssignmentKind kind = AssignmentKind.Equals)
        {
            if (!vars.TryGetValue(name, out var v)) throw new SqlError("Must declare the scalar variable \"" + name + "\".", 137);
            if (kind == AssignmentKind.AddEquals) value = v.Value == null || value == null ? null : v.Type.IsString ? Values.ToStr(v.Value) + Values.ToStr(value) : Values.ToDouble(v.Value) + Values.ToDouble(value);
            else if (kind == AssignmentKind.SubtractEquals) value = v.Value == null || value == null ? null : Values.ToDouble(v.Value) - Values.ToDouble(value);
            v.Value = Values.Cast(value, v.Type);
        }

        void Exec(TSqlStatement st)
        {
            var tr = new Translator(this);
            switch (st)
            {
                case SelectStatement s:
                    {
                        if (s.QueryExpression is QuerySpecification qs && qs.SelectElements.Any(x => x is SelectSetVariable))
                        {
                            var sql = tr.Query(qs);
                            var rs = Query(sql, tr, null);
                            if (rs.Rows.Count > 0)
                            {
                                var last = rs.Rows[^1]; int i = 0;
                                foreach (SelectSetVariable sv in qs.SelectElements) Assign(sv.Variable.Name, last[i++], sv.AssignmentKind);
                            }
                            RowCount = rs.Rows.Count;
                            return;
                        }
                        var cols = new List<Column>();
                        var q = tr.Query(s.QueryExpression, cols);
                        if (s.Into != null)
                        {
                            string name = Translator.Name(s.Into);
                            NonQuery("CREATE " + (name.StartsWith("#") ? "TEMP " : "") + "TABLE [" + name + "] AS " + q, tr);
                            var tc = cols.Select(c => (c.Name, c.Type ?? new SqlType("nvarchar"))).ToList();
                            if (name.StartsWith("#")) Temp[name] = tc; else Cat.SetTable(name, tc);
                            RowCount = Scalar("SELECT count(*) FROM [" + name + "]"); Done(0xC3, RowCount);
                            return;
                        }
                        Emit(Query(q, tr, cols));
                        return;
                    }
                case InsertStatement ins:
                    {
                        var sql = tr.Insert(ins.InsertSpecification, out _);
                        if (sql == null) { InsertExec(ins.InsertSpecification); return; }
                        Done(0xC3, NonQuery(sql, tr)); return;
                    }
                case UpdateStatement up: Done(0xC5, NonQuery(tr.Change(up.UpdateSpecification, up.UpdateSpecification.SetClauses), tr)); return;
                case DeleteStatement del: Done(0xC4, NonQuery(tr.Change(del.DeleteSpecification, null), tr)); return;
                case TruncateTableStatement tt: NonQuery("DELETE FROM [" + Translator.Name(tt.TableName) + "]", tr); return;
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                    {
                        var t = Catalog.TypeOf(e.DataType);
                        // Each run of a DECLARE resets the variable to NULL, so a DECLARE without
                        // a value inside a WHILE body clears the variable on every pass. In SQL
                        // Server the variable keeps its earlier value on later passes.
                        vars[e.VariableName.Value] = new Var { Type = t };
                        if (e.Value != null) Assign(e.VariableName.Value, Eval(e.Value));
                    }
                    return;
                case DeclareTableVariableStatement dt:
                    {
                        string name = dt.Body.VariableName.Value; var cols = new List<(string, SqlType)>();
                        Run("DROP TABLE IF EXISTS temp.[" + name + "]");
                        NonQuery(tr.CreateTable(name, dt.Body.Definition, cols), tr);
                        Temp[name] = cols; vars[name] = new Var { Type = new SqlType("table") };
                        return;
                    }
                case SetVariableStatement sv:
                    if (sv.Expression == null) throw new SqlError("unsupported SET");
                    Assign(sv.Variable.Name, Eval(sv.Expression), sv.AssignmentKind); return;
                case IfStatement i:
                    if (Test(i.Predicate)) Exec(i.ThenStatement); else if (i.ElseStatement != null) Exec(i.ElseStatement);
                    return;
                case WhileStatement w:
                    while (Test(w.Predicate))
                    {
                        try { Exec(w.Statement); } catch (BreakSignal) { break; } catch (ContinueSignal) { }
                    }
                    return;
                case BeginEndBlockStatement b: Block(b.StatementList.Statements); return;
                case BreakStatement: throw new BreakSignal();
                case ContinueStatement: throw new ContinueSignal();
                case ReturnStatement r: throw new ReturnSignal { Value = r.Expression != null ? Eval(r.Expression) : null };
                case TryCatchStatement tc:
                    try { Block(tc.TryStatements.Statements); }
                    catch (Exception e) when (e is SqlError || e is SqliteException) { LastError = e is SqlError se ? se.Number : 50000; lastMessage = e.Message; Block(tc.CatchStatements.Statements); }
                    return;
                case RaiseErrorStatement re:
                    {
                        var msg = Values.ToStr(Eval(re.FirstParameter));
                        var args = re.OptionalParameters.Select(Eval).ToList(); int k = 0;
                        // Only the conversion letter is honoured. Each %d, %i, %s or %u is
                        // replaced by the next argument's text, with flags and width ignored, and
                        // the state argument is never read.
                        msg = Regex.Replace(msg ?? "", @"%[-+ 0#]*\d*[dsiu]", m => k < args.Count ? Values.ToStr(args[k++]) : m.Value);
                        int sev = (int)Values.ToLong(Eval(re.SecondParameter));
                        // A severity of 10 or less is dropped silently. SQL Server would send it
                        // to the client as an informational message.
                        if (sev > 10) throw new SqlError(msg, 50000, sev);
                        return;
                    }
                case ThrowStatement th:
                    if (th.ErrorNumber == null) throw new SqlError(lastMessage ?? "error", LastError);
                    throw new SqlError(Values.ToStr(Eval(th.Message)), (int)Values.ToLong(Eval(th.ErrorNumber)));
                case ExecuteStatement ex: Execute(ex.ExecuteSpecification, null); return;
                case BeginTransactionStatement: BeginTran(); return;
                case CommitTransactionStatement: if (TranCount == 0) throw new SqlError("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902); if (TranCount == 1) CommitAll(); else TranCount--; return;
                case RollbackTransactionStatement rb:
                    {
                        string sp = rb.Name?.Identifier?.Value;
                        if (sp != null && savepoints.Contains(sp, StringComparer.OrdinalIgnoreCase)) { Run("ROLLBACK TO [" + sp + "]"); return; }
                        if (TranCount == 0) throw new SqlError("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
                        RollbackAll(); return;
                    }
                case SaveTransactionStatement sv2: { var n = sv2.Name.Identifier.Value; savepoints.Add(n); Run("SAVEPOINT [" + n + "]"); return; }
                case PredicateSetStatement ps: if ((ps.Options & SetOptions.NoCount) != 0) noCount = ps.IsOn; return;
                // These statements are accepted with no effect. SET ROWCOUNT does not limit rows,
                // GOTO does not jump, USE does not switch databases, and the isolation level stays
                // that of the shared SQLite transaction.
                case UseStatement: case SetTransactionIsolationLevelStatement: case SetCommandStatement: case SetIdentityInsertStatement:
                case SetRowCountStatement: case CreateDatabaseStatement: case AlterDatabaseStatement: case GoToStatement: case LabelStatement:
                    return;
                // PRINT output goes to this process's console, not to the client as the
                // informational message SQL Server sends.
                case PrintStatement pr: Console.WriteLine("PRINT " + Values.ToStr(Eval(pr.Expression))); return;
                // ---------- DDL ----------
                case CreateTableStatement ct:
                    {
                        string name = Translator.Name(ct.SchemaObjectName); var cols = new List<(string, SqlType)>();
                        NonQuery(tr.CreateTable(name, ct.Definition, cols), tr);
                        if (name.StartsWith("#")) Temp[name] = cols; else { Cat.SetTable(name, cols); Save(name, "table", st); }
                        return;
                    }
                case CreateViewStatement cv:
                    {
                        string name = Translator.Name(cv.SchemaObjectName); var cols = new List<Column>();
                        var q = tr.Query(cv.SelectStatement.QueryExpression, cols);
                        NonQuery("CREATE VIEW [" + name + "]" + (cv.Columns.Count > 0 ? "(" + string.Join(", ", cv.Columns.Select(c => "[" + c.Value + "]")) + ")" : "") + " AS " + q, tr);
                        for (int i = 0; i < cv.Columns.Count && i < cols.Count; i++) cols[i].Name = cv.Columns[i].Value;
                        Cat.SetTable(name, cols.Select(c => (c.Name, c.Type ?? new SqlType("nvarchar"))).ToList()); Save(name, "view", st);
                        return;
                    }
                case CreateIndexStatement ci:
                    {
                        string table = Translator.Name(ci.OnName);
                        // SQLite index names are unique across the whole database, while SQL
                        // Server's are unique per table, so the table name is prefixed. A repeated
                        // CREATE INDEX of the same name is silently skipped instead of failing.
                        NonQuery("CREATE " + (ci.Unique ? "UNIQUE " : "") + "INDEX IF NOT EXISTS [" + table + "_" + ci.Name.Value + "] ON [" + table + "] (" + string.Join(", ", ci.Columns.Select(c => "[" + c.Column.MultiPartIdentifier.Identifiers.Last().Value + "]" + (c.SortOrder == SortOrder.Descending ? " DESC" : ""))) + ")", tr);
                        return;
                    }
                case ProcedureStatementBody p when p is CreateProcedureStatement or AlterProcedureStatement or CreateOrAlterProcedureStatement:
                    { string name = Translator.Name(p.ProcedureReference.Name); Cat.SetProc(name, p); Save(name, "proc", st); return; }
                case FunctionStatementBody f when f is CreateFunctionStatement or AlterFunctionStatement or CreateOrAlterFunctionStatement:
                    { string name = Translator.Name(f.Name); Cat.SetFunction(name, f); Save(name, "function", st); SyncFunctions(); return; }
                case DropObjectsStatement dr:
                    foreach (var o in dr.Objects)
                    {
                        string name = Translator.Name(o);
                        switch (dr)
                        {
                            // IF EXISTS makes dropping a missing table or view succeed, as does
                            // dropping an unknown procedure or function. SQL Server raises an
                            // error for these.
                            case DropTableStatement: NonQuery("DROP TABLE IF EXISTS [" + name + "]", tr); if (name.StartsWith("#")) Temp.Remove(name); else Cat.SetTable(name, null); break;
                            case DropViewStatement: NonQuery("DROP VIEW IF EXISTS [" + name + "]", tr); Cat.SetTable(name, null); break;
                            case DropProcedureStatement: Cat.SetProc(name, null); break;
                            case DropFunctionStatement: Cat.SetFunction(name, null); break;
                        }
                        Save(name, null, null);
                    }
                    return;
                case AlterTableAddTableElementStatement at:
                    {
                        string name = Translator.Name(at.SchemaObjectName); var cols = new List<(string, SqlType)>();
                        if (at.Definition.ColumnDefinitions.Count > 0)
                        {
                            var create = tr.CreateTable(name, at.Definition, cols);
                            foreach (var part in Regex.Matches(create.Substring(create.IndexOf('(') + 1).TrimEnd(')'), @"\[[^\]]+\][^,]*").Cast<Match>())
                                NonQuery("ALTER TABLE [" + name + "] ADD COLUMN " + part.Value, tr);
                            var all = Cat.Columns(name, this) ?? new(); all.AddRange(cols); Cat.SetTable(name, all);
                            Save(name + "#" + Guid.NewGuid(), "alter", st);
                        }
                        return;
                    }
                case AlterIndexStatement ai when ai.All && ai.AlterIndexType == AlterIndexType.Rebuild:
                    { string table = Translator.Name(ai.OnName); NonQuery("REINDEX [" + table + "]", tr); Console.WriteLine("REINDEX [" + table + "]"); return; }
                case AlterTableStatement: case CreateTypeStatement: case GrantStatement: case DenyStatement:
                    return; // constraints, grants: nothing to keep in SQLite
            }
            if (Init) { Console.Error.WriteLine("skipped: " + st.GetType().Name + " at line " + st.StartLine); return; }
            throw new SqlError("statement not supported by the stand-in: " + st.GetType().Name, 50000);
        }
        string lastMessage;

        long Scalar(string sql) { using var c = Db.CreateCommand(); c.CommandText = sql; return Convert.ToInt64(c.ExecuteScalar()); }

        void Save(string name, string kind, TSqlStatement st)
        {
            using var c = Db.CreateCommand();
            if (kind == null || kind == "table" || kind == "view") { c.CommandText = "DELETE FROM __tsql WHERE lower(name) = lower(@n) OR lower(name) LIKE lower(@n) || '#%'"; c.Parameters.AddWithValue("@n", name); c.ExecuteNonQuery(); }
            if (kind == null) return;
            c.CommandText = "INSERT OR REPLACE INTO __tsql(name, kind, text) VALUES (@n, @k, @t)"; c.Parameters.Clear();
            c.Parameters.AddWithValue("@n", name); c.Parameters.AddWithValue("@k", kind);
            c.Parameters.AddWithValue("@t", string.Concat(Enumerable.Range(st.FirstTokenIndex, st.LastTokenIndex - st.FirstTokenIndex + 1).Select(i => st.ScriptTokenStream[i].Text)));
            c.ExecuteNonQuery();
        }

        /// <summary>Reads the catalog back from __tsql (procedures, functions, column types).</summary>
        public void LoadCatalog()
        {
            Run("CREATE TABLE IF NOT EXISTS __tsql (seq INTEGER PRIMARY KEY, name TEXT UNIQUE, kind TEXT, text TEXT)");
            var rows = new List<(string, string)>();
            using (var c = Db.CreateCommand()) { c.CommandText = "SELECT kind, text FROM __tsql ORDER BY seq"; using var r = c.ExecuteReader(); while (r.Read()) rows.Add((r.GetString(0), r.GetString(1))); }
            foreach (var (kind, text) in rows)
            {
                var st = ((TSqlScript)Parse(text)).Batches[0].Statements[0];
                var tr = new Translator(this);
                switch (st)
                {
                    case CreateTableStatement ct: { var cols = new List<(string, SqlType)>(); tr.CreateTable(Translator.Name(ct.SchemaObjectName), ct.Definition, cols); Cat.SetTable(Translator.Name(ct.SchemaObjectName), cols); break; }
                    case AlterTableAddTableElementStatement at: { var cols = new List<(string, SqlType)>(); tr.CreateTable("x", at.Definition, cols); var n = Translator.Name(at.SchemaObjectName); var all = Cat.Columns(n, this) ?? new(); all.AddRange(cols); Cat.SetTable(n, all); break; }
                    case CreateViewStatement cv: { var cols = new List<Column>(); tr.Query(cv.SelectStatement.QueryExpression, cols); Cat.SetTable(Translator.Name(cv.SchemaObjectName), cols.Select(x => (x.Name, x.Type ?? new SqlType("nvarchar"))).ToList()); break; }
                    case ProcedureStatementBody p: Cat.SetProc(Translator.Name(p.ProcedureReference.Name), p); break;
                    case FunctionStatementBody f: Cat.SetFunction(Translator.Name(f.Name), f); break;
                }
            }
        }

        // ---------- EXEC ----------
        ResultSet captured;
        void Execute(ExecuteSpecification spec, ResultSet capture)
        {
            if (spec.ExecutableEntity is ExecutableStringList sl)
            {
                var sql = string.Concat(sl.Strings.Select(x => Values.ToStr(Eval(x))));
                RunCaptured(() => RunBatch(sql, null, true), capture);
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            string name = pr.ProcedureReference.ProcedureVariable != null ? Values.ToStr(Eval(pr.ProcedureReference.ProcedureVariable)) : Translator.Name(pr.ProcedureReference.ProcedureReference.Name);
            var args = pr.Parameters.Select(p => (p.Variable?.Name, Eval(p.ParameterValue), p.IsOutput)).ToList();
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var v = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
                if (args.Count > 1)
                {
                    var decl = (TSqlScript)Parse("DECLARE " + Regex.Replace(Values.ToStr(args[1].Item2), @"\s+(output|out)\b", "", RegexOptions.IgnoreCase));
                    var ds = (DeclareVariableStatement)decl.Batches[0].Statements[0];
                    for (int i = 0; i < ds.Declarations.Count; i++)
                    {
                        var t = Catalog.TypeOf(ds.Declarations[i].DataType); var n = ds.Declarations[i].VariableName.Value;
                        int ai = args.FindIndex(2, a => n.Equals(a.Item1, StringComparison.OrdinalIgnoreCase)); if (ai < 0 && i + 2 < args.Count && args[i + 2].Item1 == null) ai = i + 2;
                        v[n] = new Var { Type = t, Value = ai >= 0 ? Values.Cast(args[ai].Item2, t) : null };
                    }
                }
                RunCaptured(() => RunBatch(Values.ToStr(args[0].Item2), v, true), capture);
                for (int i = 2; i < args.Count; i++) if (args[i].IsOutput && pr.Parameters[i].ParameterValue is VariableReference vr) Assign(vr.Name, v[args[i].Item1 ?? vr.Name].Value);
                return;
            }
            int status = 0; List<object> outs = null;
            RunCaptured(() => outs = CallProc(name, args, out status), capture);
            for (int i = 0; i < args.Count; i++)
                if (args[i].IsOutput && pr.Parameters[i].ParameterValue is VariableReference vr) Assign(vr.Name, outs[i]);
            if (spec.Variable != null) Assign(spec.Variable.Name, (long)status);
        }

        void RunCaptured(Action a, ResultSet capture)
        {
            if (capture == null) { depth++; try { a(); } finally { depth--; } return; }
            var savedTds = Tds; var savedCap = captured; Tds = null; captured = capture;
            try { a(); } finally { Tds = savedTds; captured = savedCap; }
        }

        void InsertExec(InsertSpecification s)
        {
            var src = (ExecuteInsertSource)s.InsertSource;
            var rs = new ResultSet();
            capturing.Push(rs);
            try { Execute(src.Execute, rs); } finally { capturing.Pop(); }
            var target = Translator.Name(((NamedTableReference)s.Target).SchemaObject);
            var cols = s.Columns.Count > 0 ? s.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList() : Cat.Columns(target, this).Select(c => c.Item1).ToList();
            foreach (var row in rs.Rows)
            {
                using var c = Db.CreateCommand();
                c.CommandText = "INSERT INTO [" + target + "] (" + string.Join(", ", cols.Select(x => "[" + x + "]")) + ") VALUES (" + string.Join(", ", cols.Select((x, i) => "@c" + i)) + ")";
                for (int i = 0; i < cols.Count; i++) c.Parameters.AddWithValue("@c" + i, Values.ToDb(row[i]) ?? DBNull.Value);
                c.ExecuteNonQuery();
            }
            RowCount = rs.Rows.Count; Done(0xC3, RowCount);
        }
        readonly Stack<ResultSet> capturing = new();

        /// <summary>Where a SELECT's rows go: to the client, or into the INSERT ... EXEC that captures them.</summary>
        public void Emit(ResultSet rs)
        {
            if (captured != null) { captured.Rows.AddRange(rs.Rows); return; }
            if (Tds != null) { Tds.SendResult(rs); Done(0xC1, rs.Rows.Count); }
        }
    }
}
