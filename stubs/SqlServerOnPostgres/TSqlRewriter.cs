// STAND-IN, NOT PRODUCTION CODE.
// The product runs on SQL Server and its forms send T-SQL. Here the module runs on PostgreSQL, and this
// rewriter turns the four T-SQL forms the module sends into PostgreSQL, outside string literals only
// ('...' with '' escapes), and nothing else:
//   1. N'...'                                    -> '...'
//   2. ISNULL(                                   -> COALESCE(
//   3. IF [NOT] EXISTS (q) stmt1 [ELSE stmt2]    -> DO $$BEGIN IF [NOT] EXISTS (q) THEN stmt1; [ELSE stmt2;] END IF; END$$
//   4. OUTER APPLY (q) alias                     -> LEFT JOIN LATERAL (q) alias ON TRUE
using System;
using System.Text;

namespace SqlServerOnPostgres
{
    /// <summary>Rewrites the T-SQL the Mail module sends into PostgreSQL (stand-in for SQL Server).</summary>
    public static class TSqlRewriter
    {
        /// <summary>The PostgreSQL text for a T-SQL command text; null stays null.</summary>
        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            string s = RewriteLiteralsAndIsNull(sql);
            s = RewriteOuterApply(s);
            s = RewriteIfExists(s);
            return s;
        }

        // ---- rules 1 and 2 ------------------------------------------------------------------------------

        static string RewriteLiteralsAndIsNull(string s)
        {
            var sb = new StringBuilder(s.Length);
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'')
                {
                    int end = SkipLiteral(s, i);
                    sb.Append(s, i, end - i);
                    i = end;
                }
                else if ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\'' && !IsWordCharBefore(s, i))
                {
                    i++;                                   // drop the N; the literal is copied next round
                }
                else if (IsKeywordAt(s, i, "ISNULL") && NextNonSpace(s, i + 6) < s.Length && s[NextNonSpace(s, i + 6)] == '(')
                {
                    sb.Append("COALESCE");
                    i += 6;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        // ---- rule 4 -------------------------------------------------------------------------------------

        static string RewriteOuterApply(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '\'') { i = SkipLiteral(s, i); continue; }
                if (IsKeywordAt(s, i, "OUTER"))
                {
                    int apply = NextNonSpace(s, i + 5);
                    if (apply > i + 5 && IsKeywordAt(s, apply, "APPLY"))
                    {
                        int open = NextNonSpace(s, apply + 5);
                        int close = open < s.Length && s[open] == '(' ? MatchParen(s, open) : -1;
                        if (close > 0)
                        {
                            int aliasStart = NextNonSpace(s, close + 1);
                            if (IsKeywordAt(s, aliasStart, "AS"))
                                aliasStart = NextNonSpace(s, aliasStart + 2);
                            int aliasEnd = aliasStart;
                            while (aliasEnd < s.Length && IsWordChar(s[aliasEnd])) aliasEnd++;
                            if (aliasEnd > aliasStart && !IsKeywordAt(s, aliasStart, "WHERE") && !IsKeywordAt(s, aliasStart, "ON"))
                            {
                                string inner = RewriteOuterApply(s.Substring(open + 1, close - open - 1));
                                string replaced = "LEFT JOIN LATERAL (" + inner + ") " + s.Substring(aliasStart, aliasEnd - aliasStart) + " ON TRUE";
                                s = s.Substring(0, i) + replaced + s.Substring(aliasEnd);
                                i += replaced.Length;
                                continue;
                            }
                        }
                    }
                }
                i++;
            }
            return s;
        }

        // ---- rule 3 -------------------------------------------------------------------------------------

        // An IF at the start of a statement (start of the text, or after a top-level ';'). stmt1 runs to a
        // top-level ELSE (not the ELSE of a CASE ... END) or to the end of the statement; stmt2 to the end of
        // the statement. A statement ends at a top-level ';' or at the end of the text.
        static string RewriteIfExists(string s)
        {
            int i = NextNonSpace(s, 0);
            while (i < s.Length)
            {
                int next = TryRewriteIf(ref s, i);
                int semi = FindTopLevel(s, next, false, out _);   // the end of this statement
                if (semi >= s.Length) break;
                i = NextNonSpace(s, semi + 1);
            }
            return s;
        }

        // Rewrites the IF statement starting at i, if there is one; returns where the scan goes on.
        static int TryRewriteIf(ref string s, int i)
        {
            if (!IsKeywordAt(s, i, "IF")) return i;
            int p = NextNonSpace(s, i + 2);
            if (p == i + 2) return i;
            bool not = IsKeywordAt(s, p, "NOT");
            if (not) p = NextNonSpace(s, p + 3);
            if (!IsKeywordAt(s, p, "EXISTS")) return i;
            int open = NextNonSpace(s, p + 6);
            if (open >= s.Length || s[open] != '(') return i;
            int close = MatchParen(s, open);
            if (close < 0) return i;

            int elseAt;
            int end1 = FindTopLevel(s, close + 1, true, out elseAt);
            string stmt1 = TrimStatement(s.Substring(close + 1, end1 - close - 1));
            string stmt2 = null;
            int end = end1;
            if (elseAt >= 0)
            {
                end = FindTopLevel(s, elseAt + 4, false, out _);
                stmt2 = TrimStatement(s.Substring(elseAt + 4, end - elseAt - 4));
            }

            string body = "BEGIN IF " + (not ? "NOT " : "") + "EXISTS " + s.Substring(open, close - open + 1)
                        + " THEN " + stmt1 + ";" + (stmt2 != null ? " ELSE " + stmt2 + ";" : "") + " END IF; END";
            string tag = "$$";
            for (int n = 1; body.Contains(tag); n++) tag = "$w" + n + "$";
            string block = "DO " + tag + body + tag;
            s = s.Substring(0, i) + block + s.Substring(end);
            return i + block.Length;
        }

        // From start, the first top-level ';' (or the end of the text); with stopAtElse also the first
        // top-level ELSE, whose index goes to elseAt (else -1). Top level: outside literals and parentheses,
        // and for ELSE also outside CASE ... END.
        static int FindTopLevel(string s, int start, bool stopAtElse, out int elseAt)
        {
            elseAt = -1;
            int depth = 0, cases = 0;
            int i = start;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'') { i = SkipLiteral(s, i); continue; }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && c == ';')
                {
                    if (stopAtElse && IsKeywordAt(s, NextNonSpace(s, i + 1), "ELSE"))
                        elseAt = NextNonSpace(s, i + 1);           // "stmt1; ELSE stmt2"
                    return i;
                }
                else if (depth == 0 && IsKeywordAt(s, i, "CASE")) { cases++; i += 4; continue; }
                else if (depth == 0 && IsKeywordAt(s, i, "END")) { if (cases > 0) cases--; i += 3; continue; }
                else if (depth == 0 && cases == 0 && stopAtElse && IsKeywordAt(s, i, "ELSE"))
                {
                    elseAt = i;
                    return i;
                }
                else if (IsWordChar(c))
                {
                    while (i < s.Length && IsWordChar(s[i])) i++;   // step over the whole word
                    continue;
                }
                i++;
            }
            return s.Length;
        }

        static string TrimStatement(string stmt)
        {
            stmt = stmt.Trim();
            while (stmt.EndsWith(";")) stmt = stmt.Substring(0, stmt.Length - 1).TrimEnd();
            return stmt;
        }

        // ---- scanning helpers ---------------------------------------------------------------------------

        // The index just after the literal that opens at i ('' is an escaped quote); unterminated: the end.
        static int SkipLiteral(string s, int i)
        {
            i++;
            while (i < s.Length)
            {
                if (s[i] == '\'')
                {
                    if (i + 1 < s.Length && s[i + 1] == '\'') { i += 2; continue; }
                    return i + 1;
                }
                i++;
            }
            return s.Length;
        }

        // The index of the ')' matching the '(' at open, skipping literals; -1 when unbalanced.
        static int MatchParen(string s, int open)
        {
            int depth = 0;
            int i = open;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'') { i = SkipLiteral(s, i); continue; }
                if (c == '(') depth++;
                else if (c == ')' && --depth == 0) return i;
                i++;
            }
            return -1;
        }

        static int NextNonSpace(string s, int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            return i;
        }

        static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '@';
        }

        static bool IsWordCharBefore(string s, int i)
        {
            return i > 0 && IsWordChar(s[i - 1]);
        }

        // The keyword (any case) as a whole word at i.
        static bool IsKeywordAt(string s, int i, string word)
        {
            if (i < 0 || i + word.Length > s.Length) return false;
            if (string.Compare(s, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (IsWordCharBefore(s, i)) return false;
            return i + word.Length == s.Length || !IsWordChar(s[i + word.Length]);
        }
    }
}
