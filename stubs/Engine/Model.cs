// Replacement of the optimization engine: variables, objective, constraints and solutions.
using System;
using System.Collections.Generic;

namespace com.opttek.optquest
{
    internal enum VarKind { Continuous, Integer, Discrete, Binary, User }

    public class COptQuestVariable
    {
        internal readonly string Name;
        internal readonly VarKind Kind;
        internal readonly double Lb, Ub, Step;

        internal COptQuestVariable(string name, VarKind kind, double lb, double ub, double step)
        {
            Name = name ?? ""; Kind = kind; Lb = lb; Ub = ub; Step = step;
        }

        public string GetName() { return Name; }

        // Number of values the variable can take; infinity for a continuous range (a discrete step <= 0 counts as continuous).
        internal double Count()
        {
            switch (Kind)
            {
                case VarKind.Binary: return 2;
                case VarKind.Integer: return Math.Max(0, Math.Floor(Ub) - Math.Ceiling(Lb) + 1);
                case VarKind.Discrete:
                    if (Step > 0) return Math.Floor((Ub - Lb) / Step + 1e-9) + 1;
                    break;
            }
            return Lb == Ub ? 1 : double.PositiveInfinity;
        }

        internal double Value(int k)
        {
            return Kind == VarKind.Binary ? k : Kind == VarKind.Integer ? Math.Ceiling(Lb) + k : Kind == VarKind.Discrete && Step > 0 ? Lb + k * Step : Lb;
        }

        internal double Snap(double v)
        {
            if (Kind == VarKind.User) return v;
            double lb = Kind == VarKind.Binary ? 0 : Lb, ub = Kind == VarKind.Binary ? 1 : Ub;
            if (double.IsNaN(v)) v = lb;
            v = Math.Max(lb, Math.Min(ub, v));
            if (Kind == VarKind.Binary || Kind == VarKind.Integer)
                v = Math.Round(v);
            else if (Kind == VarKind.Discrete && Step > 0)
            {
                v = Lb + Math.Min(Count() - 1, Math.Round((v - Lb) / Step)) * Step;
            }
            return v;
        }
    }

    public class COptQuestContinuousVariable : COptQuestVariable
    {
        public COptQuestContinuousVariable(string name, double lb, double ub) : base(name, VarKind.Continuous, lb, ub, 0) { }
    }

    public class COptQuestIntegerVariable : COptQuestVariable
    {
        public COptQuestIntegerVariable(string name, int lb, int ub) : base(name, VarKind.Integer, lb, ub, 1) { }
    }

    public class COptQuestDiscreteVariable : COptQuestVariable
    {
        public COptQuestDiscreteVariable(string name, double lb, double ub, double step) : base(name, VarKind.Discrete, lb, ub, step) { }
    }

    public class COptQuestBinaryVariable : COptQuestVariable
    {
        public COptQuestBinaryVariable(string name) : base(name, VarKind.Binary, 0, 1, 1) { }
    }

    public class COptQuestUserControlledVariable : COptQuestVariable
    {
        public COptQuestUserControlledVariable(string name) : base(name, VarKind.User, double.MinValue, double.MaxValue, 0) { }
    }

    public class COptQuestObjective
    {
        internal COptQuestOptimization Model;
        internal bool Maximize;
        internal int ConfType, ConfLevel;
        internal double ConfError;

        // type 0 = none (fixed replications), any other = stop replicating once the mean meets level/error.
        public void SetReplicationConfidence(int type, int level, double error) { ConfType = type; ConfLevel = level; ConfError = error; }
        public int GetReplicationConfidenceType() { return ConfType; }
        public void SetMaximize() { Maximize = true; }
        public void SetMinimize() { Maximize = false; }
        internal virtual Parsed P() { throw new COptQuestException(ExprParser.ERR_SYNTAX, "The objective has no expression."); }
    }

    public class COptQuestStringObjective : COptQuestObjective
    {
        private string _equation = "";
        private Parsed _parsed;
        private int _parsedVars = -1;

        public void SetEquation(string equation) { _equation = equation ?? ""; _parsed = null; }
        public bool IsLinear() { return P().Linear; }
        public void CheckExpression() { P(); }

        internal override Parsed P()
        {
            if (Model == null) throw new COptQuestException(COptQuestOptimization.ERR_MODEL, "The objective \"" + _equation + "\" is not part of an optimization.");
            if (_parsed == null || _parsedVars != Model.VarCount) { _parsed = Model.Parse(_equation, false); _parsedVars = Model.VarCount; }
            return _parsed;
        }
    }

    public class COptQuestStringConstraint
    {
        internal COptQuestOptimization Model;
        private readonly string _name, _equation;
        private Parsed _parsed;
        private int _parsedVars = -1;

        public COptQuestStringConstraint(string name, string expression) { _name = name ?? ""; _equation = expression ?? ""; }

        public string GetName() { return _name; }
        public string GetEquation() { return _equation; }
        public void CheckExpression() { P(); }
        public bool IsLinear() { return P().Linear; }
        public bool IsVariable() { return P().Steps > 0; }
        public bool HasUserVariables() { return P().HasOutputs; }
        public int GetNumberOfSteps() { return Math.Max(1, P().Steps); }
        public int GetNumberOfClauses() { return 1; }
        public string GetOperatorString(int clause) { return P().Op; }
        public bool IsAndClauses() { return false; }
        public bool IsOrClauses() { return false; }

        internal Parsed P()
        {
            if (Model == null) throw new COptQuestException(COptQuestOptimization.ERR_MODEL, "The constraint " + _name + " is not part of an optimization.");
            if (_parsed == null || _parsedVars != Model.VarCount)
            {
                try { _parsed = Model.Parse(_equation, true); }
                catch (COptQuestException ex) { throw new COptQuestException(ex.Code, "Constraint " + _name + ": " + ex.Description()); }
                _parsedVars = Model.VarCount;
            }
            return _parsed;
        }
    }

    public class COptQuestSolution
    {
        internal readonly COptQuestOptimization Model;
        internal double[] Vals;
        internal double[] OutSum;
        internal readonly List<double> Objs = new List<double>();
        internal int Iteration, Rep, RepReason, Step = -1;
        internal double Mean, Sd, Infeas;
        internal bool Feasible, Met;

        internal COptQuestSolution(COptQuestOptimization model)
        {
            Model = model;
            Vals = new double[model.VarCount];
            for (int i = 0; i < Vals.Length; i++) Vals[i] = model.Var(i).Kind == VarKind.User ? 0 : model.Var(i).Snap(double.NaN);
        }

        internal double Val(int i) { return i < Vals.Length ? Vals[i] : 0; }

        public void SetVariableValue(COptQuestVariable v, double value)
        {
            int i = Model.VarIndex(v);
            if (i >= Vals.Length) Array.Resize(ref Vals, Model.VarCount);
            Vals[i] = value;
        }

        public double GetVariableValue(COptQuestVariable v) { return Val(Model.VarIndex(v)); }
        public int GetIteration() { return Iteration; }
        public int GetReplication() { return Rep; }
        public double GetObjectiveValue() { return Objs.Count > 0 ? Mean : Model.ObjectiveOf(this); }
        public double GetReplicationStandardDeviation() { return Sd; }
        public bool SolutionMetConfidence() { return Met; }
        public int GetReplicationTerminationReason() { return RepReason; }

        public string GetReplicationTerminationReasonString()
        {
            switch (RepReason)
            {
                case 1: return "Replications completed";
                case 2: return "Confidence reached";
                case 4: return "Eliminated";
                case 5: return "In play";
            }
            return "Not completed";
        }

        public bool IsFeasible()
        {
            if (Objs.Count > 0) return Feasible;
            bool feasible;
            Model.Infeasibility(this, out feasible);
            return feasible;
        }

        public bool IsFeasible(COptQuestStringConstraint c)
        {
            double lhs, rhs;
            return Model.Violation(Model.Con(c).P(), this, out lhs, out rhs) <= COptQuestOptimization.Tolerance(rhs);
        }

        public double GetConstraintLHS(COptQuestStringConstraint c, int clause)
        {
            double lhs, rhs;
            Model.Violation(Model.Con(c).P(), this, out lhs, out rhs);
            return lhs;
        }

        public double GetConstraintRHS(COptQuestStringConstraint c, int clause)
        {
            double lhs, rhs;
            Model.Violation(Model.Con(c).P(), this, out lhs, out rhs);
            return rhs;
        }

        public double GetConstraintRHS(COptQuestStringConstraint c) { return GetConstraintRHS(c, 1); }
    }
}
