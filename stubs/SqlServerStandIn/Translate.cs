// Part of the SQL Server stand-in: turns T-SQL statements (parsed by ScriptDom) into SQLite SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Builds SQLite SQL text from ScriptDom T-SQL trees: Query, Spec and Table produce SELECTs,
    /// Insert and Change produce data changes, CreateTable produces DDL, and Expr and Bool
    /// translate the expressions inside them. Spec, Insert and Change each push an alias scope onto
    /// the scopes stack and pop it in finally. TypeOf searches that stack innermost-first, so the
    /// column types it finds decide how + and comparisons with string literals are emitted. Each
    /// variable that Expr meets is added to Vars, and Change fills targetCols before its SET
    /// clauses are built.
    /// </summary>
    class Translator
    {
        readonly Session sess;
        public readonly HashSet<string> Vars = new(StringComparer.OrdinalIgnoreCase);
        // alias -> column types (name, type) of the table or derived table, per query level
        readonly List<Dictionary<string, List<(string, SqlType)>>> scopes = new();

        public Translator(Session s) { sess = s; }

        static string Q(string name) => "[" + name + "]";
        static string Q(Identifier id) => Q(id.Value);
        /// <summary>
        /// Only the base name is kept, so a schema prefix is dropped and dbo.T and other.T reach
        /// the same table here; SQL Server resolves each name in its own schema.
        /// </summary>
        public static string Name(SchemaObjectName n) => n.BaseIdentifier.Value;

        // ---------- queries ----------
        public string Query(QueryExpression q, List<Column> cols = null)
        {
            switch (q)
            {
                case QuerySpecification qs: return Spec(qs, cols);
                case BinaryQueryExpression b:
                    {
                        var sb = new StringBuilder(Member(b.FirstQueryExpression, cols));
                        sb.Append(b.BinaryQueryExpressionType switch { BinaryQueryExpressionType.Union => " UNION ", BinaryQueryExpressionType.Except => " EXCEPT ", _ => " INTERSECT " });
                        if (b.All) sb.Append("ALL ");
                        var second = cols == null ? null : new List<Column>();
                        sb.Append(Member(b.SecondQueryExpression, second));
                        // As SQL Server: each column takes the type of higher precedence of the two members.
                        if (second != null && second.Count == cols.Count)
                            for (int i = 0; i < cols.Count; i++) cols[i].Type = Higher(cols[i].Type, second[i].Type);
                        Tail(sb, b, null);
                        return sb.ToString();
                    }
                case QueryParenthesisExpression p:
                    {
                        var inner = Query(p.QueryExpression, cols);
                        if (p.OrderByClause == null && p.OffsetClause == null) return inner;
                        var sb = new StringBuilder("SELECT * FROM (" + inner + ")"); Tail(sb, p, null); return sb.ToString();
                    }
            }
            throw new SqlError("unsupported query " + q.GetType().Name);
        }

        static readonly string[] precedence = { "datetimeoffset", "datetime2", "datetime", "smalldatetime", "date", "time", "float", "real", "decimal", "numeric", "money", "smallmoney",
            "bigint", "int", "smallint", "tinyint", "bit", "ntext", "text", "image", "uniqueidentifier", "nvarchar", "nchar", "varchar", "char", "varbinary", "binary" };

        static SqlType Higher(SqlType a, SqlType b)
        {
            if (a == null || b == null) return null;
            if (a.Name == b.Name) return a.Len == b.Len ? a : new SqlType(a.Name, a.Len < 0 || b.Len < 0 ? -1 : Math.Max(a.Len, b.Len), Math.Max(a.Prec, b.Prec), Math.Max(a.Scale, b.Scale));
            int ia = Array.IndexOf(precedence, a.Name), ib = Array.IndexOf(precedence, b.Name);
            return ia < 0 || ib < 0 ? a : ia <= ib ? a : b;
        }

        // A CASE is typed as SQL Server types it: the branch type of highest precedence.
        static SqlType Widest(IEnumerable<SqlType> ts) => ts.Where(t => t != null).Aggregate((SqlType)null, (a, t) => a == null ? t : Higher(a, t));

        string Member(QueryExpression q, List<Column> cols)
        {
            var s = Query(q, cols);
            return q is QuerySpecification qs && (qs.OrderByClause != null || qs.TopRowFilter != null) || q is QueryParenthesisExpression ? "SELECT * FROM (" + s + ")" : s;
        }

        void Tail(StringBuilder sb, QueryExpression q, TopRowFilter top)
        {
            if (q.OrderByClause != null)
                sb.Append(" ORDER BY ").Append(string.Join(", ", q.OrderByClause.OrderByElements.Select(o => Expr(o.Expression) + (o.SortOrder == SortOrder.Descending ? " DESC" : ""))));
            // TOP with PERCENT adds no LIMIT here, so every row comes back; SQL Server returns
            // only that percentage of the rows.
            if (top != null && !top.Percent) sb.Append(" LIMIT ").Append(Expr(top.Expression));
            else if (q.OffsetClause != null)
                sb.Append(" LIMIT ").Append(q.OffsetClause.FetchExpression != null ? Expr(q.OffsetClause.FetchExpression) : "-1").Append(" OFFSET ").Append(Expr(q.OffsetClause.OffsetExpression));
        }

        string Spec(QuerySpecification q, List<Column> cols)
        {
            var scope = new Dictionary<string, List<(string, SqlType)>>(StringComparer.OrdinalIgnoreCase);
            scopes.Add(scope);
            try
            {
                string from = q.FromClause == null ? "" : " FROM " + string.Join(", ", q.FromClause.TableReferences.Select(t => Table(t, scope)));
                var sb = new StringBuilder("SELECT ");
                if (q.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
                var items = new List<string>();
                foreach (var e in q.SelectElements)
                {
                    switch (e)
                    {
                        case SelectScalarExpression se:
                            {
                                string alias = se.ColumnName?.Value;
                                items.Add(Expr(se.Expression) + (alias != null ? " AS " + Q(alias) : ""));
                                cols?.Add(new Column { Name = alias ?? (se.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier != null ? cr.MultiPartIdentifier.Identifiers.Last().Value : ""), Type = TypeOf(se.Expression) });
                                break;
                            }
                        case SelectStarExpression st:
                            {
                                var qual = st.Qualifier?.Identifiers.Last().Value;
                                items.Add(qual == null ? "*" : Q(qual) + ".*");
                                if (cols != null)
                                    foreach (var kv in scope)
                                        if (qual == null || kv.Key.Equals(qual, StringComparison.OrdinalIgnoreCase))
                                            foreach (var (n, t) in kv.Value) cols.Add(new Column { Name = n, Type = t });
                                break;
                            }
                        case SelectSetVariable sv:
                            items.Add(Expr(sv.Expression));
                            cols?.Add(new Column { Name = sv.Variable.Name, Type = TypeOf(sv.Expression) });
                            break;
                    }
                }
                sb.Append(string.Join(", ", items)).Append(from);
                if (q.WhereClause != null) sb.Append(" WHERE ").Append(Bool(q.WhereClause.SearchCondition));
                if (q.GroupByClause != null)
                    sb.Append(" GROUP BY ").Append(string.Join(", ", q.GroupByClause.GroupingSpecifications.Select(g => g is ExpressionGroupingSpecification eg ? Expr(eg.Expression) : throw new SqlError("unsupported GROUP BY"))));
                if (q.HavingClause != null) sb.Append(" HAVING ").Append(Bool(q.HavingClause.SearchCondition));
                Tail(sb, q, q.TopRowFilter);
                return sb.ToString();
            }
            finally { scopes.RemoveAt(scopes.Count - 1); }
        }

        public string Table(TableReference t, Dictionary<string, List<(string, SqlType)>> scope)
        {
            switch (t)
            {
                case NamedTableReference n:
                    {
                        string name = Name(n.SchemaObject), alias = n.Alias?.Value;
                        scope[alias ?? name] = sess.Cat.Columns(name, sess) ?? new();
                        return Q(name) + (alias != null ? " AS " + Q(alias) : "");
                    }
                case VariableTableReference v:
                    scope[v.Alias?.Value ?? v.Variable.Name] = sess.Cat.Columns(v.Variable.Name, sess) ?? new();
                    return Q(v.Variable.Name) + (v.Alias != null ? " AS " + Q(v.Alias) : "");
                case QualifiedJoin j:
                    return Table(j.FirstTableReference, scope) + j.QualifiedJoinType switch
                    {
                        QualifiedJoinType.Inner => " INNER JOIN ", QualifiedJoinType.LeftOuter => " LEFT OUTER JOIN ", QualifiedJoinType.RightOuter => " RIGHT OUTER JOIN ", _ => " FULL OUTER JOIN "
                    } + Table(j.SecondTableReference, scope) + " ON " + Bool(j.SearchCondition);
                case UnqualifiedJoin u when u.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin:
                    return Table(u.FirstTableReference, scope) + " CROSS JOIN " + Table(u.SecondTableReference, scope);
                case JoinParenthesisTableReference p: return "(" + Table(p.Join, scope) + ")";
                case QueryDerivedTable d:
                    {
                        var cols = new List<Column>();
                        var s = "(" + Query(d.QueryExpression, cols) + ") AS " + Q(d.Alias);
                        scope[d.Alias.Value] = cols.Select(c => (c.Name, c.Type)).ToList();
                        return s;
                    }
            }
            throw new SqlError("unsupported table reference " + t.GetType().Name);
        }

        // ---------- type inference ----------
        public SqlType TypeOf(ScalarExpression e)
        {
            switch (e)
            {
                case ColumnReferenceExpression c when c.MultiPartIdentifier != null:
                    {
                        var ids = c.MultiPartIdentifier.Identifiers; string col = ids.Last().Value, qual = ids.Count > 1 ? ids[ids.Count - 2].Value : null;
                        for (int i = scopes.Count - 1; i >= 0; i--)
                            foreach (var kv in scopes[i])
                                if (qual == null || kv.Key.Equals(qual, StringComparison.OrdinalIgnoreCase))
                                    foreach (var (n, t) in kv.Value) if (n.Equals(col, StringComparison.OrdinalIgnoreCase)) return t;
                        return null;
                    }
                case IntegerLiteral: return new SqlType("int");
                case StringLiteral s: return new SqlType(s.IsNational ? "nvarchar" : "varchar");
                // Every numeric literal is typed decimal(38,6) here; SQL Server takes precision
                // and scale from the literal's own digits, so 1.5 is numeric(2,1).
                case NumericLiteral: return new SqlType("decimal", -1, 38, 6);
                case RealLiteral: return new SqlType("float");
                case MoneyLiteral: return new SqlType("money");
                case VariableReference v: return sess.VarType(v.Name);
                case CastCall cc: return Catalog.TypeOf(cc.DataType);
                case ConvertCall cv: return Catalog.TypeOf(cv.DataType);
                case ParenthesisExpression p: return TypeOf(p.Expression);
                case ScalarSubquery sq: { var cols = new List<Column>(); try { Query(sq.QueryExpression, cols); } catch { } return cols.FirstOrDefault()?.Type; }
                case SearchedCaseExpression sc: return Widest(sc.WhenClauses.Select(w => TypeOf(w.ThenExpression)).Append(sc.ElseExpression != null ? TypeOf(sc.ElseExpression) : null));
                case SimpleCaseExpression sc: return Widest(sc.WhenClauses.Select(w => TypeOf(w.ThenExpression)).Append(sc.ElseExpression != null ? TypeOf(sc.ElseExpression) : null));
                case CoalesceExpression ce: return ce.Expressions.Select(TypeOf).FirstOrDefault(t => t != null);
                case NullIfExpression ni: return TypeOf(ni.FirstExpression);
                case UnaryExpression u: return TypeOf(u.Expression);
                case GlobalVariableExpression g: return new SqlType(g.Name.ToUpperInvariant() is "@@VERSION" or "@@SERVERNAME" ? "nvarchar" : g.Name.ToUpperInvariant() == "@@IDENTITY" ? "decimal" : "int", -1, 38, 0);
                // Typed varchar even for nvarchar input; SQL Server's LEFT and RIGHT return
                // nvarchar when they are given nvarchar.
                case LeftFunctionCall: case RightFunctionCall: return new SqlType("varchar");
                // Every parameterless call is typed datetime, although Expr turns all of them
                // except CURRENT_TIMESTAMP into the session user name; in SQL Server, CURRENT_USER
                // and the similar calls return a character type.
                case ParameterlessCall: return new SqlType("datetime");
                case BinaryExpression b:
                    {
                        var x = TypeOf(b.FirstExpression); var y = TypeOf(b.SecondExpression);
                        if (x == null || y == null) return x ?? y;
                        // Any string operand makes the result a string, and Expr then emits ||, so
                        // '1' + 1 concatenates here; SQL Server converts the string to int, the
                        // type of higher precedence, and gives 2.
                        if (x.IsString || y.IsString) return x.IsString ? x : y;
                        string[] rank = { "datetime", "float", "real", "decimal", "numeric", "money", "bigint", "int", "smallint", "tinyint", "bit" };
                        int ix = Array.IndexOf(rank, x.Name), iy = Array.IndexOf(rank, y.Name);
                        return ix >= 0 && (iy < 0 || ix <= iy) ? x : y;
                    }
                case FunctionCall f:
                    {
                        string n = f.FunctionName.Value.ToLowerInvariant();
                        SqlType Arg(int i) => f.Parameters.Count > i ? TypeOf(f.Parameters[i]) : null;
                        switch (n)
                        {
                            case "count": case "len": case "charindex": case "datediff": case "datepart": case "year": case "month": case "day": case "datalength": case "patindex": case "@@rowcount": return new SqlType("int");
                            case "count_big": case "row_number": case "rank": case "dense_rank": return new SqlType("bigint");
                            case "getdate": case "getutcdate": case "dateadd": case "sysdatetime": return new SqlType("datetime");
                            case "scope_identity": case "ident_current": return new SqlType("decimal", -1, 38, 0);
                            case "newid": return new SqlType("uniqueidentifier");
                            case "avg": { var t = Arg(0); return t != null && t.Name is "int" or "bigint" or "smallint" or "tinyint" ? new SqlType("int") : t; }
                            case "sum": { var t = Arg(0); return t != null && t.Name is "smallint" or "tinyint" or "bit" ? new SqlType("int") : t; }
                            case "min": case "max": case "isnull": case "abs": case "round": case "floor": case "ceiling": case "coalesce": return Arg(0) ?? Arg(1);
                            case "upper": case "lower": case "ltrim": case "rtrim": case "substring": case "replace": case "left": case "right": case "stuff": case "reverse": case "space": case "replicate": case "str":
                                return Arg(0) is SqlType st && st.IsString ? new SqlType(st.Name) : new SqlType("varchar");
                        }
                        var fn = sess.Cat.Function(f.FunctionName.Value);
                        if (fn?.ReturnType is ScalarFunctionReturnType sr) return Catalog.TypeOf(sr.DataType);
                        return null;
                    }
            }
            return null;
        }

        // ---------- expressions ----------
        public string Expr(ScalarExpression e)
        {
            switch (e)
            {
                case null: return "NULL";
                case ColumnReferenceExpression c:
                    if (c.ColumnType == ColumnType.Wildcard) return "*";
                    if (c.MultiPartIdentifier == null) return c.ColumnType.ToString();
                    var ids = c.MultiPartIdentifier.Identifiers;
                    return ids.Count == 1 ? Q(ids[0]) : Q(ids[ids.Count - 2]) + "." + Q(ids[ids.Count - 1]);
                case IntegerLiteral i: return i.Value;
                case NumericLiteral n: return n.Value;
                case RealLiteral r: return r.Value;
                case MoneyLiteral m: return m.Value;
                case StringLiteral s: return "'" + s.Value.Replace("'", "''") + "'";
                case NullLiteral: return "NULL";
                case BinaryLiteral b: return "X'" + (b.Value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? b.Value[2..] : b.Value) + "'";
                // DEFAULT becomes NULL, so a VALUES row containing DEFAULT stores NULL here; SQL
                // Server stores the column's default value.
                case DefaultLiteral: return "NULL";
                case VariableReference v:
                    Vars.Add(v.Name);
                    return v.Name;
                case GlobalVariableExpression g:
                    switch (g.Name.ToUpperInvariant())
                    {
                        case "@@ROWCOUNT": return sess.RowCount.ToString();
                        case "@@IDENTITY": return "last_insert_rowid()";
                        case "@@ERROR": return sess.LastError.ToString();
                        case "@@TRANCOUNT": return sess.TranCount.ToString();
                        // @@SPID is fixed at 51, @@FETCH_STATUS at -1 and @@DBTS at 0 in this
                        // stub; SQL Server reports the real session id, the outcome of the last
                        // FETCH and the current rowversion value.
                        case "@@SPID": return "51";
                        case "@@FETCH_STATUS": return "-1";
                        // A fixed text is returned here, whereas SQL Server reports its actual
                        // version and build.
                        case "@@VERSION": return "'Microsoft SQL Server 2012 (SqlServerStandIn over SQLite)'";
                        case "@@SERVERNAME": return "'" + Environment.MachineName + "'";
                        case "@@DBTS": return "0";
                    }
                    throw new SqlError("unsupported " + g.Name);
                case ParenthesisExpression p: return "(" + Expr(p.Expression) + ")";
                case UnaryExpression u: return (u.UnaryExpressionType == UnaryExpressionType.Negative ? "-" : u.UnaryExpressionType == UnaryExpressionType.BitwiseNot ? "~" : "+") + Expr(u.Expression);
                case BinaryExpression b:
                    {
                        string x = Expr(b.FirstExpression), y = Expr(b.SecondExpression);
                        switch (b.BinaryExpressionType)
                        {
                            case BinaryExpressionType.Add:
                                {
                                    var tx = TypeOf(b.FirstExpression); var ty = TypeOf(b.SecondExpression);
                                    if (tx?.IsString == true || ty?.IsString == true) return "(" + x + " || " + y + ")";
                                    if (tx?.IsNumeric == true && ty?.IsNumeric == true) return "(" + x + " + " + y + ")";
                                    if (tx?.IsDate == true && ty?.IsNumeric == true) return "dateadd('day', " + y + ", " + x + ")";
                                    return "tsql_add(" + x + ", " + y + ")";
                                }
                            case BinaryExpressionType.Subtract:
                                if (TypeOf(b.FirstExpression)?.IsDate == true && TypeOf(b.SecondExpression)?.IsNumeric == true) return "dateadd('day', -(" + y + "), " + x + ")";
                                return "(" + x + " - " + y + ")";
                            case BinaryExpressionType.Multiply: return "(" + x + " * " + y + ")";
                            case BinaryExpressionType.Divide: return "tsql_div(" + x + ", " + y + ")";
                            case BinaryExpressionType.Modulo: return "(" + x + " % " + y + ")";
                            case BinaryExpressionType.BitwiseAnd: return "(" + x + " & " + y + ")";
                            case BinaryExpressionType.BitwiseOr: return "(" + x + " | " + y + ")";
                            default: return "((" + x + " | " + y + ") - (" + x + " & " + y + "))";
                        }
                    }
                case CastCall cc: return Cast(cc.Parameter, cc.DataType, null);
                case ConvertCall cv: return Cast(cv.Parameter, cv.DataType, cv.Style);
                case TryCastCall tc: return Cast(tc.Parameter, tc.DataType, null);
                case TryConvertCall tv: return Cast(tv.Parameter, tv.DataType, tv.Style);
                case SearchedCaseExpression sc:
                    return "CASE" + string.Concat(sc.WhenClauses.Select(w => " WHEN " + Bool(w.WhenExpression) + " THEN " + Expr(w.ThenExpression))) + (sc.ElseExpression != null ? " ELSE " + Expr(sc.ElseExpression) : "") + " END";
                case SimpleCaseExpression sc:
                    return "CASE " + Expr(sc.InputExpression) + string.Concat(sc.WhenClauses.Select(w => " WHEN " + Expr(w.WhenExpression) + " THEN " + Expr(w.ThenExpression))) + (sc.ElseExpression != null ? " ELSE " + Expr(sc.ElseExpression) : "") + " END";
                case CoalesceExpression ce: return "coalesce(" + string.Join(", ", ce.Expressions.Select(Expr)) + ")";
                case NullIfExpression ni: return "nullif(" + Expr(ni.FirstExpression) + ", " + Expr(ni.SecondExpression) + ")";
                case IIfCall ii: return "CASE WHEN " + Bool(ii.Predicate) + " THEN " + Expr(ii.ThenExpression) + " ELSE " + Expr(ii.ElseExpression) + " END";
                case ScalarSubquery sq: return "(" + Query(sq.QueryExpression) + ")";
                case LeftFunctionCall l: return "left(" + string.Join(", ", l.Parameters.Select(Expr)) + ")";
                case RightFunctionCall r: return "right(" + string.Join(", ", r.Parameters.Select(Expr)) + ")";
                case ParameterlessCall pc: return pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? "getdate()" : "'" + sess.User + "'";
                case FunctionCall f: return Func(f);
            }
            throw new SqlError("unsupported expression " + e.GetType().Name);
        }

        string Cast(ScalarExpression v, DataTypeReference dt, ScalarExpression style)
        {
            var t = Catalog.TypeOf(dt);
            return "tsql_cast(" + Expr(v) + ", '" + t.Name + (t.Name is "decimal" or "numeric" ? "(" + t.Prec + "," + t.Scale + ")" : t.Len > 0 ? "(" + t.Len + ")" : "") + "', " + (style != null ? Expr(style) : "-1") + ")";
        }

        string Func(FunctionCall f)
        {
            string n = f.FunctionName.Value, ln = n.ToLowerInvariant();
            var ps = f.Parameters.Select(p => p).ToList();
            string Args(int from = 0) => string.Join(", ", ps.Skip(from).Select(Expr));
            string call;
            switch (ln)
            {
                case "dateadd": case "datediff": case "datepart": case "datename":
                    call = ln + "('" + (ps[0] is ColumnReferenceExpression c ? c.MultiPartIdentifier.Identifiers[0].Value : ps[0] is IdentifierLiteral il ? il.Value : "day") + "'" + (ps.Count > 1 ? ", " + Args(1) : "") + ")"; break;
                case "isnull": call = "ifnull(" + Args() + ")"; break;
                case "substring": call = "substr(" + Args() + ")"; break;
                case "datalength": call = "length(" + Args() + ")"; break;
                case "count_big": call = "count(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + (ps.Count == 0 ? "*" : Args()) + ")"; break;
                case "scope_identity": call = "last_insert_rowid()"; break;
                case "ident_current": call = "(SELECT seq FROM sqlite_sequence WHERE name = " + Args() + ")"; break;
                case "object_id": call = "(SELECT 1 FROM sqlite_master WHERE lower(name) = lower(" + Args() + ") UNION ALL SELECT 1 FROM __tsql WHERE lower(name) = lower(" + Args() + ") LIMIT 1)"; break;
                case "ltrim": case "rtrim": case "upper": case "lower": case "replace": case "abs": case "round": case "count": case "sum": case "avg": case "min": case "max":
                case "row_number": case "rank": case "dense_rank": case "getdate": case "getutcdate": case "newid": case "charindex": case "len": case "left": case "right":
                case "year": case "month": case "day": case "floor": case "ceiling": case "space": case "replicate": case "str": case "sysdatetime": case "coalesce":
                    call = ln + "(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + (ln == "count" && ps.Count == 1 && ps[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard } ? "*" : Args()) + ")"; break;
                default:
                    if (sess.Cat.Function(n) == null) throw new SqlError("'" + n + "' is not a recognized built-in function name.", 195);
                    call = Q(n) + "(" + Args() + ")"; break;
            }
            if (f.OverClause != null)
            {
                var parts = new List<string>();
                if (f.OverClause.Partitions.Count > 0) parts.Add("PARTITION BY " + string.Join(", ", f.OverClause.Partitions.Select(Expr)));
                if (f.OverClause.OrderByClause != null) parts.Add("ORDER BY " + string.Join(", ", f.OverClause.OrderByClause.OrderByElements.Select(o => Expr(o.Expression) + (o.SortOrder == SortOrder.Descending ? " DESC" : ""))));
                call += " OVER (" + string.Join(" ", parts) + ")";
            }
            return call;
        }

        public string Bool(BooleanExpression b)
        {
            switch (b)
            {
                case BooleanComparisonExpression c:
                    return Compared(c.FirstExpression, c.SecondExpression) + c.ComparisonType switch
                    {
                        BooleanComparisonType.Equals => " = ", BooleanComparisonType.GreaterThan => " > ", BooleanComparisonType.LessThan => " < ",
                        BooleanComparisonType.GreaterThanOrEqualTo => " >= ", BooleanComparisonType.LessThanOrEqualTo => " <= ",
                        BooleanComparisonType.NotLessThan => " >= ", BooleanComparisonType.NotGreaterThan => " <= ", _ => " <> "
                    } + Compared(c.SecondExpression, c.FirstExpression);
                case BooleanBinaryExpression bb: return Bool(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Bool(bb.SecondExpression);
                case BooleanNotExpression n: return "NOT (" + Bool(n.Expression) + ")";
                case BooleanParenthesisExpression p: return "(" + Bool(p.Expression) + ")";
                case BooleanIsNullExpression i: return Expr(i.Expression) + (i.IsNot ? " IS NOT NULL" : " IS NULL");
                case LikePredicate l: return Expr(l.FirstExpression) + (l.NotDefined ? " NOT LIKE " : " LIKE ") + Expr(l.SecondExpression) + (l.EscapeExpression != null ? " ESCAPE " + Expr(l.EscapeExpression) : "");
                case InPredicate i: return Expr(i.Expression) + (i.NotDefined ? " NOT IN (" : " IN (") + (i.Subquery != null ? Query(i.Subquery.QueryExpression) : string.Join(", ", i.Values.Select(Expr))) + ")";
                case ExistsPredicate e: return "EXISTS (" + Query(e.Subquery.QueryExpression) + ")";
                case BooleanTernaryExpression t: return Expr(t.FirstExpression) + (t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ") + Expr(t.SecondExpression) + " AND " + Expr(t.ThirdExpression);
            }
            throw new SqlError("unsupported condition " + b.GetType().Name);
        }

        // ---------- data changes ----------
        public string Insert(InsertSpecification s, out SelectStatement sel)
        {
            sel = null;
            var scope = new Dictionary<string, List<(string, SqlType)>>(StringComparer.OrdinalIgnoreCase);
            scopes.Add(scope);
            try
            {
                string target = Table(s.Target, scope);
                string cols = s.Columns.Count > 0 ? "(" + string.Join(", ", s.Columns.Select(c => Q(c.MultiPartIdentifier.Identifiers.Last()))) + ")" : "";
                string src = s.InsertSource switch
                {
                    ValuesInsertSource v when v.IsDefaultValues => " DEFAULT VALUES",
                    ValuesInsertSource v => " VALUES " + string.Join(", ", v.RowValues.Select(r => "(" + string.Join(", ", r.ColumnValues.Select((x, i) => Stored(x, scope.Values.First(), s.Columns.Count > 0 ? s.Columns[i].MultiPartIdentifier.Identifiers.Last().Value : null, i))) + ")")),
                    SelectInsertSource q => " " + Query(q.Select),
                    _ => null
                };
                if (src == null) return null; // EXEC source: the engine handles it
                return "INSERT INTO " + target + cols + src;
            }
            finally { scopes.RemoveAt(scopes.Count - 1); }
        }

        /// <summary>UPDATE/DELETE; with a FROM clause or TOP the rows are chosen by rowid.</summary>
        public string Change(UpdateDeleteSpecificationBase s, IList<SetClause> sets)
        {
            var scope = new Dictionary<string, List<(string, SqlType)>>(StringComparer.OrdinalIgnoreCase);
            scopes.Add(scope);
            try
            {
                var tn = s.Target as NamedTableReference;
                string tname = tn != null ? Name(tn.SchemaObject) : s.Target is VariableTableReference vt ? vt.Variable.Name : throw new SqlError("unsupported target");
                string alias = tn?.Alias?.Value;
                string where = null, from = null;
                if (s.FromClause != null)
                {
                    from = string.Join(", ", s.FromClause.TableReferences.Select(t => Table(t, scope)));
                    // the target may be an alias defined in FROM
                    if (alias == null) foreach (var nt in Named(s.FromClause.TableReferences))
                        {
                            if (nt.Alias != null && nt.Alias.Value.Equals(tname, StringComparison.OrdinalIgnoreCase)) { alias = tname; tname = Name(nt.SchemaObject); break; }
                            if (nt.Alias != null && Name(nt.SchemaObject).Equals(tname, StringComparison.OrdinalIgnoreCase)) { alias = nt.Alias.Value; break; }
                        }
                }
                else Table(s.Target, scope);
                targetCols = sess.Cat.Columns(tname, sess);
                if (!scope.ContainsKey(tname)) scope[tname] = sess.Cat.Columns(tname, sess) ?? new();
                string cond = s.WhereClause?.SearchCondition != null ? Bool(s.WhereClause.SearchCondition) : null;
                string sql = sets != null
                    ? "UPDATE " + Q(tname) + (alias != null && from == null ? " AS " + Q(alias) : "") + " SET " + string.Join(", ", sets.Select(Set))
                    : "DELETE FROM " + Q(tname) + (alias != null && from == null ? " AS " + Q(alias) : "");
                if (from != null || s.TopRowFilter != null)
                {
                    string key = from != null ? Q(alias ?? tname) + ".rowid" : "rowid";
                    where = " WHERE rowid IN (SELECT " + key + " FROM " + (from ?? Q(tname)) + (cond != null ? " WHERE " + cond : "") + (s.TopRowFilter != null ? " LIMIT " + Expr(s.TopRowFilter.Expression) : "") + ")";
                    if (from != null && alias != null && sets != null) sql = sql.Replace(Q(alias) + ".", Q(tname) + ".");
                }
                else if (cond != null) where = " WHERE " + cond;
                return sql + where;
            }
            finally { scopes.RemoveAt(scopes.Count - 1); }
        }

        /// <summary>A string literal compared with a date is converted to it, as SQL Server does (date has the higher precedence).</summary>
        string Compared(ScalarExpression e, ScalarExpression other)
        {
            var t = e is StringLiteral ? TypeOf(other) : null;
            return t != null && t.IsDate ? "tsql_cast(" + Expr(e) + ", '" + t.Name + "', -1)" : Expr(e);
        }

        /// <summary>A value going into a column: dates and GUIDs are brought to the form they are kept in.</summary>
        string Stored(ScalarExpression e, List<(string, SqlType)> cols, string col, int i)
        {
            SqlType t = null;
            if (cols != null) t = col != null ? cols.FirstOrDefault(c => c.Item1.Equals(col, StringComparison.OrdinalIgnoreCase)).Item2 : i < cols.Count ? cols[i].Item2 : null;
            if (t == null || !(t.IsDate || t.Name == "uniqueidentifier") || e is NullLiteral || e is VariableReference) return Expr(e);
            return "tsql_cast(" + Expr(e) + ", '" + t.Name + "', -1)";
        }

        static IEnumerable<NamedTableReference> Named(IEnumerable<TableReference> ts)
        {
            foreach (var t in ts)
                switch (t)
                {
                    case NamedTableReference n: yield return n; break;
                    case JoinTableReference j: foreach (var x in Named(new[] { j.FirstTableReference, j.SecondTableReference })) yield return x; break;
                    case JoinParenthesisTableReference p: foreach (var x in Named(new[] { p.Join })) yield return x; break;
                }
        }

        List<(string, SqlType)> targetCols;
        string Set(SetClause c)
        {
            if (c is AssignmentSetClause a && a.Column != null)
            {
                string col = Q(a.Column.MultiPartIdentifier.Identifiers.Last());
                string v = Stored(a.NewValue, targetCols, a.Column.MultiPartIdentifier.Identifiers.Last().Value, -1);
                return col + " = " + a.AssignmentKind switch
                {
                    AssignmentKind.AddEquals => "tsql_add(" + col + ", " + v + ")", AssignmentKind.SubtractEquals => col + " - " + v, AssignmentKind.MultiplyEquals => col + " * " + v, _ => v
                };
            }
            throw new SqlError("unsupported SET clause");
        }

        // ---------- DDL ----------
        public string CreateTable(string name, TableDefinition def, List<(string, SqlType)> cols)
        {
            var parts = new List<string>();
            string identity = null;
            foreach (var c in def.ColumnDefinitions)
            {
                var t = c.DataType != null ? Catalog.TypeOf(c.DataType) : new SqlType("nvarchar");
                cols.Add((c.ColumnIdentifier.Value, t));
                var sb = new StringBuilder(Q(c.ColumnIdentifier));
                if (c.ComputedColumnExpression != null) { sb.Append(" AS (" + Expr(c.ComputedColumnExpression) + ")"); parts.Add(sb.ToString()); continue; }
                // IDENTITY becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT, so the seed and
                // increment are ignored and the column is made the primary key; SQL Server honours
                // the seed and increment, and IDENTITY does not by itself make a primary key.
                if (c.IdentityOptions != null) { identity = c.ColumnIdentifier.Value; sb.Append(" INTEGER PRIMARY KEY AUTOINCREMENT"); parts.Add(sb.ToString()); continue; }
                sb.Append(' ').Append(t.Name);
                if (t.IsString || t.Name == "uniqueidentifier") sb.Append(" COLLATE NOCASE");
                // Only NOT NULL, UNIQUE and PRIMARY KEY are carried over here and in the table
                // constraints below, so CHECK and FOREIGN KEY constraints are dropped; SQL Server
                // enforces both.
                foreach (var k in c.Constraints)
                {
                    if (k is NullableConstraintDefinition nc && !nc.Nullable) sb.Append(" NOT NULL");
                    if (k is UniqueConstraintDefinition u) sb.Append(u.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE");
                }
                if (c.DefaultConstraint != null) sb.Append(" DEFAULT (" + Expr(c.DefaultConstraint.Expression) + ")");
                parts.Add(sb.ToString());
            }
            foreach (var k in def.TableConstraints)
                if (k is UniqueConstraintDefinition u && !(u.IsPrimaryKey && u.Columns.Count == 1 && u.Columns[0].Column.MultiPartIdentifier.Identifiers.Last().Value.Equals(identity, StringComparison.OrdinalIgnoreCase)))
                    parts.Add((u.IsPrimaryKey ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", u.Columns.Select(x => Q(x.Column.MultiPartIdentifier.Identifiers.Last()))) + ")");
            return "CREATE " + (name.StartsWith("#") || name.StartsWith("@") ? "TEMP " : "") + "TABLE " + Q(name) + " (" + string.Join(", ", parts) + ")";
        }
    }
}
