// Replacement of the optimization engine: the engine exception and the expression parser/evaluator for objectives and constraints.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.opttek.optquest
{
    public class COptQuestException : Exception
    {
        internal readonly int Code;
        public COptQuestException(int code, string description) : base(description) { Code = code; }
        public string Description() { return Message; }
    }

    // One node of a parsed expression: number, variable, unary minus, binary operator or function call.
    internal sealed class Expr
    {
        internal char Kind;            // 'n' number, 'v' variable, '-' negation, 'b' binary, 'f' function
        internal double Num;
        internal int Var;
        internal char Op;
        internal string Fn;
        internal Expr[] Args;
        internal bool HasVars, Linear, HasOutputs;

        internal double Eval(double[] v, Random rnd)
        {
            switch (Kind)
            {
                case 'n': return Num;
                case 'v': return Var < v.Length ? v[Var] : 0.0;
                case '-': return -Args[0].Eval(v, rnd);
                case 'b':
                    double a = Args[0].Eval(v, rnd), b = Args[1].Eval(v, rnd);
                    return Op == '+' ? a + b : Op == '-' ? a - b : Op == '*' ? a * b : a / b;
            }
            double[] x = new double[Args.Length];
            for (int i = 0; i < x.Length; i++) x[i] = Args[i].Eval(v, rnd);
            switch (Fn)
            {
                case "sin": return Math.Sin(x[0]);
                case "cos": return Math.Cos(x[0]);
                case "tan": return Math.Tan(x[0]);
                case "asin": return Math.Asin(x[0]);
                case "acos": return Math.Acos(x[0]);
                case "atan": return Math.Atan(x[0]);
                case "atan2": return Math.Atan2(x[0], x[1]);
                case "sinh": return Math.Sinh(x[0]);
                case "cosh": return Math.Cosh(x[0]);
                case "tanh": return Math.Tanh(x[0]);
                case "exp": return Math.Exp(x[0]);
                case "log": return Math.Log(x[0]);
                case "log10": return Math.Log10(x[0]);
                case "sqrt": return Math.Sqrt(x[0]);
                case "pow": return Math.Pow(x[0], x[1]);
                case "abs": return Math.Abs(x[0]);
                case "floor": return Math.Floor(x[0]);
                case "ceil": return Math.Ceiling(x[0]);
                case "fmod": return x[0] % x[1];
                case "rand": return rnd.NextDouble();
                case "dtor": return x[0] * Math.PI / 180.0;
                case "rtod": return x[0] * 180.0 / Math.PI;
                case "min": { double m = x[0]; foreach (double d in x) m = Math.Min(m, d); return m; }
                default: { double m = x[0]; foreach (double d in x) m = Math.Max(m, d); return m; }
            }
        }
    }

    // A parsed objective (Op == null) or constraint "Lhs Op Rhs"; a varying-bound constraint has Steps > 0 and no Rhs.
    internal sealed class Parsed
    {
        internal Expr Lhs, Rhs;
        internal string Op;
        internal double RangeLo, RangeHi;
        internal int Steps;
        internal bool Linear { get { return Lhs.Linear && (Rhs == null || Rhs.Linear); } }
        internal bool HasOutputs { get { return Lhs.HasOutputs || (Rhs != null && Rhs.HasOutputs); } }
        internal bool HasVars { get { return Lhs.HasVars || (Rhs != null && Rhs.HasVars); } }
        internal double Bound(int step)
        {
            return Steps <= 1 ? RangeLo : RangeLo + (RangeHi - RangeLo) * step / (Steps - 1);
        }
    }

    internal sealed class ExprParser
    {
        internal const int ERR_SYNTAX = 1, ERR_NAME = 2;
        private static readonly Dictionary<string, int[]> Functions = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
        {
            {"sin",new[]{1,1}},{"cos",new[]{1,1}},{"tan",new[]{1,1}},{"asin",new[]{1,1}},{"acos",new[]{1,1}},{"atan",new[]{1,1}},
            {"atan2",new[]{2,2}},{"sinh",new[]{1,1}},{"cosh",new[]{1,1}},{"tanh",new[]{1,1}},{"exp",new[]{1,1}},{"log",new[]{1,1}},
            {"log10",new[]{1,1}},{"sqrt",new[]{1,1}},{"pow",new[]{2,2}},{"abs",new[]{1,1}},{"floor",new[]{1,1}},{"ceil",new[]{1,1}},
            {"fmod",new[]{2,2}},{"rand",new[]{0,0}},{"DtoR",new[]{1,1}},{"RtoD",new[]{1,1}},{"min",new[]{1,int.MaxValue}},{"max",new[]{1,int.MaxValue}}
        };

        private readonly string _s;
        private readonly Func<string, int> _find;
        private readonly Func<int, bool> _isOutput;
        private int _p;

        private ExprParser(string s, Func<string, int> find, Func<int, bool> isOutput) { _s = s ?? ""; _find = find; _isOutput = isOutput; }

        // find: bracketed name -> variable index (or -1); isOutput: whether that variable is set by the caller (an output).
        internal static Parsed Parse(string text, bool constraint, Func<string, int> find, Func<int, bool> isOutput)
        {
            ExprParser ps = new ExprParser(text, find, isOutput);
            Parsed r = new Parsed();
            if (ps._s.Trim().Length == 0) throw ps.Error("the expression is empty");
            r.Lhs = ps.Sum();
            r.Op = ps.RelOp();
            if (r.Op != null && !constraint) throw ps.Error("an objective cannot contain the relational operator '" + r.Op + "'");
            if (r.Op == null && constraint) throw ps.Error(ps.AtEnd() ? "a constraint needs one of <=, >= or =" : "unexpected '" + ps._s[ps._p] + "'");
            if (r.Op != null)
            {
                int save = ps._p;
                string id = ps.Ident();
                if (id != null && string.Equals(id, "range", StringComparison.OrdinalIgnoreCase) && ps.Peek() == '(')
                {
                    if (r.Op == "=") throw ps.Error("a varying bound needs <= or >=");
                    ps._p++;
                    List<Expr> a = ps.ArgList();
                    if (a.Count != 3) throw ps.Error("range needs three arguments: low, high, steps");
                    foreach (Expr e in a) if (e.HasVars) throw ps.Error("the arguments of range must be constants");
                    r.RangeLo = a[0].Eval(new double[0], new Random(0));
                    r.RangeHi = a[1].Eval(new double[0], new Random(0));
                    double n = a[2].Eval(new double[0], new Random(0));
                    if (n < 1 || n != Math.Floor(n)) throw ps.Error("the number of steps of range must be a whole number of at least 1");
                    r.Steps = (int)n;
                }
                else
                {
                    ps._p = save;
                    r.Rhs = ps.Sum();
                }
                if (ps.RelOp() != null) throw ps.Error("a constraint can contain only one relational operator");
            }
            if (!ps.AtEnd()) throw ps.Error("unexpected '" + ps._s[ps._p] + "'");
            return r;
        }

        private COptQuestException Error(string what)
        {
            return new COptQuestException(ERR_SYNTAX, "Invalid expression \"" + _s + "\" at position " + (Math.Min(_p, _s.Length) + 1) + ": " + what + ".");
        }

        private char Peek()
        {
            while (_p < _s.Length && char.IsWhiteSpace(_s[_p])) _p++;
            return _p < _s.Length ? _s[_p] : '\0';
        }

        private bool AtEnd() { return Peek() == '\0'; }

        private string RelOp()
        {
            char c = Peek();
            if (c == '<' || c == '>')
            {
                if (_p + 1 < _s.Length && _s[_p + 1] == '=') { _p += 2; return c + "="; }
                throw Error("use <= or >= instead of " + c);
            }
            if (c == '=') { _p += (_p + 1 < _s.Length && _s[_p + 1] == '=') ? 2 : 1; return "="; }
            return null;
        }

        private string Ident()
        {
            Peek();
            int st = _p;
            while (_p < _s.Length && (char.IsLetterOrDigit(_s[_p]) || _s[_p] == '_')) _p++;
            return _p > st && char.IsLetter(_s[st]) ? _s.Substring(st, _p - st) : null;
        }

        private static Expr Node(char kind, params Expr[] args)
        {
            Expr e = new Expr { Kind = kind, Args = args };
            foreach (Expr a in args) { e.HasVars |= a.HasVars; e.HasOutputs |= a.HasOutputs; }
            return e;
        }

        private Expr Sum()
        {
            Expr e = Product();
            for (char c = Peek(); c == '+' || c == '-'; c = Peek())
            {
                _p++;
                Expr b = Product();
                e = Node('b', e, b);
                e.Op = c;
                e.Linear = e.Args[0].Linear && b.Linear;
            }
            return e;
        }

        private Expr Product()
        {
            Expr e = Unary();
            for (char c = Peek(); c == '*' || c == '/'; c = Peek())
            {
                _p++;
                Expr a = e, b = Unary();
                e = Node('b', a, b);
                e.Op = c;
                e.Linear = c == '*' ? a.Linear && b.Linear && !(a.HasVars && b.HasVars) : a.Linear && !b.HasVars;
            }
            return e;
        }

        private Expr Unary()
        {
            char c = Peek();
            if (c == '+') { _p++; return Unary(); }
            if (c == '-') { _p++; Expr a = Unary(); Expr e = Node('-', a); e.Linear = a.Linear; return e; }
            return Primary();
        }

        private Expr Primary()
        {
            char c = Peek();
            if (c == '(')
            {
                _p++;
                Expr e = Sum();
                if (Peek() != ')') throw Error("')' expected");
                _p++;
                return e;
            }
            if (c == '[')
            {
                int st = _p, depth = 0;
                do
                {
                    if (_s[_p] == '[') depth++;
                    else if (_s[_p] == ']') depth--;
                    _p++;
                } while (depth > 0 && _p < _s.Length);
                if (depth > 0) { _p = st; throw Error("no closing ']' for this name"); }
                string name = _s.Substring(st, _p - st);
                int idx = _find(name);
                if (idx < 0) throw new COptQuestException(ERR_NAME, "Invalid expression \"" + _s + "\": unknown name " + name + ".");
                return new Expr { Kind = 'v', Var = idx, HasVars = true, Linear = true, HasOutputs = _isOutput(idx), Args = new Expr[0] };
            }
            if (char.IsDigit(c) || c == '.')
            {
                int st = _p;
                while (_p < _s.Length && (char.IsDigit(_s[_p]) || _s[_p] == '.')) _p++;
                if (_p < _s.Length && (_s[_p] == 'e' || _s[_p] == 'E'))
                {
                    int q = _p + 1;
                    if (q < _s.Length && (_s[q] == '+' || _s[q] == '-')) q++;
                    if (q < _s.Length && char.IsDigit(_s[q])) { _p = q; while (_p < _s.Length && char.IsDigit(_s[_p])) _p++; }
                }
                double d;
                if (!double.TryParse(_s.Substring(st, _p - st), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { _p = st; throw Error("bad number"); }
                return new Expr { Kind = 'n', Num = d, Linear = true, Args = new Expr[0] };
            }
            int at = _p;
            string id = Ident();
            if (id == null) throw Error(AtEnd() ? "the expression ends too early" : "unexpected '" + c + "'");
            if (Peek() == '(')
            {
                int[] arity;
                if (!Functions.TryGetValue(id, out arity)) { _p = at; throw Error("unknown function " + id); }
                _p++;
                List<Expr> args = ArgList();
                if (args.Count < arity[0] || args.Count > arity[1]) { _p = at; throw Error("wrong number of arguments for " + id); }
                Expr e = Node('f', args.ToArray());
                e.Fn = id.ToLowerInvariant();
                e.Linear = !e.HasVars;
                return e;
            }
            if (string.Equals(id, "pi", StringComparison.OrdinalIgnoreCase)) return new Expr { Kind = 'n', Num = Math.PI, Linear = true, Args = new Expr[0] };
            if (string.Equals(id, "e", StringComparison.OrdinalIgnoreCase)) return new Expr { Kind = 'n', Num = Math.E, Linear = true, Args = new Expr[0] };
            _p = at;
            throw Error("unknown word " + id + " (names of controls and responses are written in brackets)");
        }

        // Arguments after '(' up to and including ')'.
        private List<Expr> ArgList()
        {
            List<Expr> args = new List<Expr>();
            if (Peek() == ')') { _p++; return args; }
            while (true)
            {
                args.Add(Sum());
                char c = Peek();
                if (c == ',') { _p++; continue; }
                if (c == ')') { _p++; return args; }
                throw Error("',' or ')' expected");
            }
        }
    }
}
