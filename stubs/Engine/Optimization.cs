// Replacement of the optimization engine: the optimization base class (model, synchronous search, replications, refinement, results).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace com.opttek.optquest
{
    /// <summary>
    /// Searches by simple sampling where the OptQuest library uses its scatter and tabu search.
    /// Each candidate is a suggested solution, a random point, or a Gaussian step from one of the
    /// best solutions at the current bound step, all drawn from a generator seeded with 1. A finite
    /// space is enumerated once 300 draws give no new point that meets the output-free constraints.
    /// Optimize calls Search, which passes each candidate to RunCandidate, and that runs Replicate,
    /// which calls the overridden Evaluate. Insert keeps the sorted list of best solutions, which
    /// the result getters, OptimizeAdditional and RankAndSelect then use.
    /// </summary>
    public class COptQuestOptimization
    {
        internal const int ERR_MODEL = 3, ERR_HANDLE = 4, ERR_RUN = 5, ERR_EVALUATE = 9;
        private const int AutoStopWindow = 100, EnumerationLimit = 200000;

        private readonly List<COptQuestVariable> _vars = new List<COptQuestVariable>();
        private readonly List<COptQuestStringConstraint> _cons = new List<COptQuestStringConstraint>();
        private readonly List<COptQuestSolution> _suggested = new List<COptQuestSolution>();
        private readonly List<COptQuestSolution> _db = new List<COptQuestSolution>();
        private readonly List<COptQuestSolution> _ef = new List<COptQuestSolution>();
        private readonly HashSet<string> _seen = new HashSet<string>();
        private readonly Random _rnd = new Random(1);
        private COptQuestObjective _obj;
        private COptQuestSolution _cur;
        private string _defError, _csv;
        private long _licenseId;
        private int _maxIter, _minReps = 1, _maxReps = 1, _dbSize = 1000, _addIter, _addReps, _addRepSols, _rsSols;
        private int _completed, _reason, _noImprove, _runMinReps, _runMaxReps, _step, _varying = -1;
        private double _precision = 1e-6, _rsProb = 0.95, _rsZone;
        private bool _autoStop, _userControlledStop, _useInfeasibility, _useReps, _ran, _stop, _addMode, _rsMode, _lastRep;

        public virtual void Evaluate(COptQuestSolution solution) { }
        public virtual void MonitorStatus(COptQuestSolution solution) { }
        public virtual void EfficientFrontier(COptQuestSolution solution) { }

        #region Definition
        public void SetLicenseID(long id) { _licenseId = id; }

        public void AddVariable(COptQuestVariable v)
        {
            if (v == null) throw new COptQuestException(ERR_HANDLE, "A variable handle is null.");
            if (FindName(v.Name) >= 0)
            {
                _defError = "The name " + v.Name + " is used by more than one control or response.";
                throw new COptQuestException(ERR_MODEL, _defError);
            }
            _vars.Add(v);
        }

        public void AddConstraint(COptQuestStringConstraint c)
        {
            if (c == null) throw new COptQuestException(ERR_HANDLE, "A constraint handle is null.");
            c.Model = this;
            _cons.Add(c);
        }

        public void AddObjective(COptQuestObjective o)
        {
            if (o == null) throw new COptQuestException(ERR_HANDLE, "An objective handle is null.");
            o.Model = this;
            _obj = o;
        }

        public COptQuestObjective GetObjective() { return _obj; }
        public COptQuestSolution CreateSolution() { return new COptQuestSolution(this); }

        public void AddSuggestedSolution(COptQuestSolution s)
        {
            if (s == null) throw new COptQuestException(ERR_HANDLE, "A solution handle is null.");
            _suggested.Add(s);
        }

        // Checks everything added so far; an objective is checked only when one was added.
        public void CheckOptimization()
        {
            if (_defError != null) throw new COptQuestException(ERR_MODEL, _defError);
            foreach (COptQuestVariable v in _vars)
                if (v.Kind != VarKind.User && !(v.Lb <= v.Ub))
                    throw new COptQuestException(ERR_MODEL, "The bounds of " + v.Name + " are invalid: the lower bound " + v.Lb.ToString(CultureInfo.InvariantCulture) + " is greater than the upper bound " + v.Ub.ToString(CultureInfo.InvariantCulture) + ".");
            int varying = 0;
            foreach (COptQuestStringConstraint c in _cons)
                if (c.P().Steps > 0 && ++varying > 1) throw new COptQuestException(ERR_MODEL, "Only one constraint can have a varying bound.");
            if (_obj != null) _obj.P();
        }
        #endregion

        #region Settings
        public void SetMaximumIterations(int n) { _maxIter = n; }
        public void SetAutoStop(bool on) { _autoStop = on; }
        public void SetUserControlledStop(bool on) { _userControlledStop = on; }
        public int GetDataBaseSize() { return _dbSize; }
        public void SetDataBaseSize(int n) { _dbSize = Math.Max(1, n); }
        public void SetObjPrecision(double precision) { _precision = Math.Abs(precision); }
        public void SetUseInfeasibilityIndex(bool on) { _useInfeasibility = on; }
        public void SetUseReplications(bool on) { _useReps = on; }
        public bool GetUseReplications() { return _useReps; }
        public void SetMinimumReplications(int n) { _minReps = n; }
        public int GetMinimumReplications() { return _minReps; }
        public void SetMaximumReplications(int n) { _maxReps = n; }
        public int GetMaximumReplications() { return _maxReps; }
        public void SetAdditionalIterations(int n) { _addIter = n; }
        public void SetAdditionalReplications(int n) { _addReps = n; }
        public void SetAdditionalReplicationsSolutions(int n) { _addRepSols = n; }
        public void SetRankAndSelectionSolutions(int n) { _rsSols = n; }
        public void SetRankAndSelectionCorrectProbability(double p) { _rsProb = p; }
        public void SetRankAndSelectionIndifferenceZone(double zone) { _rsZone = Math.Abs(zone); }
        public int GetEvaluateException() { return ERR_EVALUATE; }

        // Starts the CSV log: a header now, then one row per completed candidate of the search.
        public void LogSolutions(string path)
        {
            _csv = null;
            StringBuilder sb = new StringBuilder("Iteration,Replications");
            foreach (COptQuestVariable v in _vars) sb.Append(",\"").Append(v.Name.Replace("\"", "\"\"")).Append('"');
            File.WriteAllText(path, sb.Append(",Objective,Feasible").AppendLine().ToString());
            _csv = path;
        }
        #endregion

        #region Results
        public void StopOptimization() { _stop = true; }
        public bool IsAdditionalReplicationsMode() { return _addMode; }
        public bool IsRankAndSelectionMode() { return _rsMode; }
        public bool IsLastReplication() { return _lastRep; }
        public int GetTerminationReason() { return _reason; }
        public int GetNumberofCompletedIterations() { return _ran ? _completed : -1; }
        public COptQuestSolution GetCurrentSolution() { return _cur; }
        public COptQuestSolution GetBestSolution() { return _db.Count > 0 ? _db[0] : null; }
        public bool IsBestFeasible() { return _db.Count > 0 && _db[0].Feasible; }
        public COptQuestSolution GetNthBestSolution(int n) { return n >= 1 && n <= _db.Count ? _db[n - 1] : null; }
        public int GetNumberEfficientFrontier() { return _ef.Count; }
        public COptQuestSolution GetNthEfficientFrontier(int n) { return n >= 1 && n <= _ef.Count ? _ef[n - 1] : null; }
        public bool IsNthEfficientFrontierFeasible(int n) { COptQuestSolution s = GetNthEfficientFrontier(n); return s != null && s.Feasible; }

        public int GetSolutionReplicationTerminationReason(int iteration)
        {
            foreach (COptQuestSolution s in _db) if (s.Iteration == iteration) return s.RepReason;
            return 0;
        }
        #endregion

        #region Runs
        // Termination reasons: 1 iteration limit / refinement done, 2 user stop, 3 finite search space used up, 4 auto-stop, 6 evaluation error.
        public void Optimize()
        {
            CheckOptimization();
            if (_obj == null) throw new COptQuestException(ERR_MODEL, "The optimization has no objective.");
            _varying = _cons.FindIndex(c => c.P().Steps > 0);
            _db.Clear(); _seen.Clear(); _ef.Clear();
            _completed = _noImprove = _step = _reason = 0;
            _cur = null;
            _ran = true;
            _runMinReps = _minReps; _runMaxReps = _maxReps;
            Queue<COptQuestSolution> queue = new Queue<COptQuestSolution>();
            foreach (COptQuestSolution s in _suggested)
            {
                COptQuestSolution c = new COptQuestSolution(this);
                for (int i = 0; i < c.Vals.Length; i++) c.Vals[i] = Var(i).Snap(s.Val(i));
                queue.Enqueue(c);
            }
            Search(queue, _maxIter);
        }

        // More iterations of the same search, or more replications of the n best when both were requested.
        public void OptimizeAdditional()
        {
            if (!_ran) throw new COptQuestException(ERR_RUN, "No optimization has been run yet.");
            int reps = _addReps, sols = _addRepSols, iterations = _addIter;
            _addReps = _addRepSols = _addIter = 0;
            if (reps > 0 && sols > 0)
            {
                Refine(_db.Take(sols).ToList(), reps, false);
                return;
            }
            _noImprove = 0;
            Search(new Queue<COptQuestSolution>(), _completed + Math.Max(0, iterations));
        }

        public void RankAndSelect()
        {
            if (!_ran) throw new COptQuestException(ERR_RUN, "No optimization has been run yet.");
            Refine(_db.Take(Math.Max(0, _rsSols)).ToList(), _maxReps, true);
        }

        private void Search(Queue<COptQuestSolution> queue, int limit)
        {
            _stop = false;
            try
            {
                while (true)
                {
                    if (_stop) { _reason = 2; break; }
                    if (limit > 0 && _completed >= limit) { _reason = 1; break; }
                    if (_autoStop && _noImprove >= AutoStopWindow) { _reason = 4; break; }
                    if (_varying >= 0)
                    {
                        int steps = _cons[_varying].P().Steps;
                        _step = Math.Min(steps - 1, _completed / (_maxIter > 0 ? Math.Max(1, _maxIter / steps) : 100));
                    }
                    COptQuestSolution c = queue.Count > 0 ? queue.Dequeue() : Generate();
                    if (c == null) { _reason = 3; break; }
                    c.Iteration = _completed + 1;
                    c.Step = _step;
                    if (!RunCandidate(c)) { _reason = 2; break; }
                }
            }
            catch { _reason = 6; throw; }
        }

        // Evaluates one candidate replication by replication; false when stopped before it completed (it is then dropped).
        private bool RunCandidate(COptQuestSolution c)
        {
            int hi = _useReps ? Math.Max(1, _runMaxReps) : 1, lo = Math.Max(1, Math.Min(_runMinReps, hi));
            while (true)
            {
                Replicate(c);
                bool done = c.Rep >= hi || (_useReps && ConfType() > 0 && c.Rep >= lo && c.Met);
                _lastRep = done;
                if (done)
                {
                    c.RepReason = c.Met ? 2 : 1;
                    COptQuestSolution best = GetBestSolution();
                    Insert(c);
                    _completed++;
                    _seen.Add(Key(c));
                    _noImprove = best == null || Compare(c, best) < 0 ? 0 : _noImprove + 1;
                    WriteCsv(c);
                }
                MonitorStatus(c);
                if (done)
                {
                    if (_varying >= 0)
                    {
                        COptQuestSolution point = _db.FirstOrDefault(s => s.Step == c.Step);
                        while (_ef.Count <= c.Step) _ef.Add(null);
                        if (point != null && point != _ef[c.Step]) { _ef[c.Step] = point; EfficientFrontier(point); }
                    }
                    return true;
                }
                if (_stop) return false;
            }
        }

        // Additional replications (reps more each) or rank and select (up to reps in total each) of the given solutions.
        private void Refine(List<COptQuestSolution> list, int reps, bool rankAndSelect)
        {
            _stop = false;
            _addMode = !rankAndSelect;
            _rsMode = rankAndSelect;
            try
            {
                if (rankAndSelect)
                {
                    foreach (COptQuestSolution s in list) s.RepReason = 5;
                    while (!_stop)
                    {
                        List<COptQuestSolution> play = list.Where(s => s.RepReason == 5).ToList();
                        if (play.Count <= 1 || play.All(s => s.Rep >= reps)) break;
                        foreach (COptQuestSolution s in play)
                        {
                            if (s.Rep >= reps) continue;
                            Replicate(s);
                            _lastRep = s.Rep >= reps;
                            MonitorStatus(s);
                            if (_stop) break;
                        }
                        Screen(play, list.Count);
                    }
                }
                else
                {
                    foreach (COptQuestSolution s in list)
                    {
                        for (int j = 1; j <= reps && !_stop; j++)
                        {
                            Replicate(s);
                            _lastRep = j == reps;
                            MonitorStatus(s);
                        }
                        s.RepReason = s.Met ? 2 : 1;
                        if (_stop) break;
                    }
                }
                _reason = _stop ? 2 : 1;
            }
            catch { _reason = 6; throw; }
            finally
            {
                _addMode = _rsMode = false;
                if (rankAndSelect) _maxReps = _runMaxReps;
                for (int i = 1; i < _db.Count; i++)
                {
                    COptQuestSolution s = _db[i];
                    int j = i - 1;
                    while (j >= 0 && Compare(s, _db[j]) < 0) { _db[j + 1] = _db[j]; j--; }
                    _db[j + 1] = s;
                }
            }
        }

        // Eliminates (4) each solution worse than the leader by more than its confidence allowance minus the indifference zone.
        private void Screen(List<COptQuestSolution> play, int k)
        {
            COptQuestSolution b = play.Aggregate((x, y) => Compare(y, x) < 0 ? y : x);
            double p = Math.Max(0.5, Math.Min(0.9999, _rsProb));
            double pc = 1 - (1 - p) / Math.Max(1, k - 1);
            foreach (COptQuestSolution s in play)
            {
                if (s == b) continue;
                if (b.Feasible && !s.Feasible) { s.RepReason = 4; continue; }
                int ns = s.Objs.Count, nb = b.Objs.Count;
                if (ns < 2 || nb < 2) continue;
                double diff = _obj.Maximize ? b.Mean - s.Mean : s.Mean - b.Mean;
                double w = TQuantile(pc, Math.Min(ns, nb) - 1) * Math.Sqrt(s.Sd * s.Sd / ns + b.Sd * b.Sd / nb);
                if (diff > Math.Max(0, w - _rsZone)) s.RepReason = 4;
            }
        }

        // One replication: Evaluate, then the replication's objective, running means of the outputs, statistics and feasibility.
        private void Replicate(COptQuestSolution s)
        {
            s.Rep = s.Objs.Count + 1;
            _cur = s;
            Evaluate(s);
            if (s.Vals.Length < _vars.Count) Array.Resize(ref s.Vals, _vars.Count);
            if (s.OutSum == null || s.OutSum.Length < _vars.Count) Array.Resize(ref s.OutSum, _vars.Count);
            s.Objs.Add(_obj.P().Lhs.Eval(s.Vals, _rnd));
            int n = s.Objs.Count;
            for (int i = 0; i < _vars.Count; i++)
                if (_vars[i].Kind == VarKind.User) { s.OutSum[i] += s.Vals[i]; s.Vals[i] = s.OutSum[i] / n; }
            s.Mean = s.Objs.Average();
            double ss = 0;
            foreach (double o in s.Objs) ss += (o - s.Mean) * (o - s.Mean);
            s.Sd = n > 1 ? Math.Sqrt(ss / (n - 1)) : 0;
            s.Met = false;
            if (ConfType() > 0 && n > 1)
            {
                double level = ConfLevel(_obj.ConfLevel);
                s.Met = TQuantile(1 - (1 - level) / 2, n - 1) * s.Sd / Math.Sqrt(n) <= _obj.ConfError * Math.Abs(s.Mean);
            }
            s.Infeas = Infeasibility(s, out s.Feasible);
        }
        #endregion

        #region Candidates
        private COptQuestSolution Generate()
        {
            double size = 1;
            foreach (COptQuestVariable v in _vars) if (v.Kind != VarKind.User) size *= v.Count();
            bool finite = !double.IsInfinity(size);
            if (finite && _varying < 0 && _seen.Count >= size) return null;
            List<COptQuestSolution> pool = _db.Where(s => s.Step == _step).ToList();
            if (pool.Count == 0) pool = _db;
            COptQuestSolution center = pool.Count == 0 ? null : pool[_rnd.NextDouble() < 0.3 ? _rnd.Next(Math.Min(5, pool.Count)) : 0];
            COptQuestSolution any = null;
            for (int t = 0; t < 300; t++)
            {
                COptQuestSolution s = new COptQuestSolution(this);
                if (center == null || _rnd.NextDouble() < 0.3) RandomPoint(s);
                else Neighbour(s, center);
                if (_seen.Contains(Key(s))) continue;
                if (PreFeasible(s)) return s;
                if (any == null) any = s;
            }
            if (finite && size <= EnumerationLimit) return Enumerate();
            if (any != null) return any;
            COptQuestSolution r = new COptQuestSolution(this);
            RandomPoint(r);
            return r;
        }

        private void RandomPoint(COptQuestSolution s)
        {
            for (int i = 0; i < _vars.Count; i++)
            {
                COptQuestVariable v = _vars[i];
                if (v.Kind == VarKind.User) continue;
                double n = v.Count();
                s.Vals[i] = double.IsInfinity(n) ? v.Snap(v.Lb + _rnd.NextDouble() * (v.Ub - v.Lb)) : v.Value(_rnd.Next((int)Math.Min(n, int.MaxValue)));
            }
        }

        // Moves one variable (and each other one with probability 1/n) by a step that shrinks while the search does not improve.
        private void Neighbour(COptQuestSolution s, COptQuestSolution center)
        {
            List<int> dec = Enumerable.Range(0, _vars.Count).Where(i => _vars[i].Kind != VarKind.User).ToList();
            Array.Copy(center.Vals, s.Vals, Math.Min(center.Vals.Length, s.Vals.Length));
            if (dec.Count == 0) return;
            int must = dec[_rnd.Next(dec.Count)];
            double radius = Math.Max(0.001, 0.25 * Math.Pow(0.5, _noImprove / 25.0));
            foreach (int i in dec)
            {
                if (i != must && _rnd.NextDouble() >= 1.0 / dec.Count) continue;
                COptQuestVariable v = _vars[i];
                double g = Normal() * radius * (v.Ub - v.Lb), unit = v.Kind == VarKind.Discrete ? v.Step : 1;
                if (v.Kind == VarKind.Binary) s.Vals[i] = 1 - s.Vals[i];
                else if (v.Kind == VarKind.Continuous || unit <= 0) s.Vals[i] += g;
                else s.Vals[i] += (g < 0 ? -unit : unit) * Math.Max(1, Math.Round(Math.Abs(g) / unit));
                s.Vals[i] = v.Snap(s.Vals[i]);
            }
        }

        // First unseen point of a finite search space, preferring one that meets the constraints without outputs.
        private COptQuestSolution Enumerate()
        {
            List<int> dec = Enumerable.Range(0, _vars.Count).Where(i => _vars[i].Kind != VarKind.User).ToList();
            int[] k = new int[dec.Count];
            COptQuestSolution first = null;
            while (true)
            {
                COptQuestSolution s = new COptQuestSolution(this);
                for (int j = 0; j < dec.Count; j++) s.Vals[dec[j]] = _vars[dec[j]].Value(k[j]);
                if (!_seen.Contains(Key(s)))
                {
                    if (PreFeasible(s)) return s;
                    if (first == null) first = s;
                }
                int d = 0;
                while (d < dec.Count && ++k[d] >= _vars[dec[d]].Count()) k[d++] = 0;
                if (d == dec.Count) return first;
            }
        }

        private bool PreFeasible(COptQuestSolution s)
        {
            foreach (COptQuestStringConstraint c in _cons)
            {
                Parsed p = c.P();
                double lhs, rhs;
                if (!p.HasOutputs && !(Violation(p, s, out lhs, out rhs) <= Tolerance(rhs))) return false;
            }
            return true;
        }

        // Identifies a point of the search space (per bound step when a constraint has a varying bound).
        private string Key(COptQuestSolution s)
        {
            StringBuilder sb = new StringBuilder(_varying < 0 ? "" : (s.Step >= 0 ? s.Step : _step) + ":");
            for (int i = 0; i < _vars.Count; i++)
                if (_vars[i].Kind != VarKind.User) sb.Append(s.Val(i).ToString("R", CultureInfo.InvariantCulture)).Append('|');
            return sb.ToString();
        }

        private double Normal()
        {
            return Math.Sqrt(-2 * Math.Log(1 - _rnd.NextDouble())) * Math.Cos(2 * Math.PI * _rnd.NextDouble());
        }
        #endregion

        #region Ranking and statistics
        // Feasible first, then the better objective (differences within the precision count as equal), then the smaller infeasibility.
        private int Compare(COptQuestSolution a, COptQuestSolution b)
        {
            if (a.Feasible != b.Feasible) return a.Feasible ? -1 : 1;
            double x = Score(a), y = Score(b);
            if (Math.Abs(x - y) > _precision) return x < y ? -1 : 1;
            return a.Infeas < b.Infeas ? -1 : a.Infeas > b.Infeas ? 1 : 0;
        }

        private double Score(COptQuestSolution s)
        {
            return double.IsNaN(s.Mean) ? double.PositiveInfinity : _obj.Maximize ? -s.Mean : s.Mean;
        }

        private void Insert(COptQuestSolution c)
        {
            int i = 0;
            while (i < _db.Count && Compare(c, _db[i]) >= 0) i++;
            _db.Insert(i, c);
            if (_db.Count > _dbSize) _db.RemoveAt(_db.Count - 1);
        }

        private int ConfType() { return _obj == null ? 0 : _obj.ConfType; }

        private static double ConfLevel(int level)
        {
            switch (level)
            {
                case 1: return 0.80;
                case 2: return 0.90;
                case 3: return 0.95;
                case 4: return 0.98;
                case 5: return 0.99;
                case 6: return 0.999;
            }
            return level > 50 && level < 100 ? level / 100.0 : 0.95;
        }

        // Quantile of Student's t distribution: exact for 1 and 2 degrees of freedom, Cornish-Fisher expansion above.
        internal static double TQuantile(double p, int df)
        {
            if (df <= 1) return Math.Tan(Math.PI * (p - 0.5));
            if (df == 2) return (2 * p - 1) / Math.Sqrt(2 * p * (1 - p));
            double q = p < 0.5 ? p : 1 - p, t = Math.Sqrt(-2 * Math.Log(q));
            double z = t - (2.515517 + 0.802853 * t + 0.010328 * t * t) / (1 + 1.432788 * t + 0.189269 * t * t + 0.001308 * t * t * t);
            if (p < 0.5) z = -z;
            double z2 = z * z, n = df;
            return z + z * (z2 + 1) / (4 * n) + z * ((5 * z2 + 16) * z2 + 3) / (96 * n * n)
                + z * (((3 * z2 + 19) * z2 + 17) * z2 - 15) / (384 * n * n * n)
                + z * ((((79 * z2 + 776) * z2 + 1482) * z2 - 1920) * z2 - 945) / (92160 * n * n * n * n);
        }

        internal static double Tolerance(double rhs) { return 1e-6 * Math.Max(1, Math.Abs(rhs)); }

        // Amount by which the solution violates the constraint (<= 0 when met); lhs and rhs are the two sides' values.
        internal double Violation(Parsed p, COptQuestSolution s, out double lhs, out double rhs)
        {
            lhs = p.Lhs.Eval(s.Vals, _rnd);
            rhs = p.Steps > 0 ? p.Bound(s.Step >= 0 ? s.Step : _step) : p.Rhs.Eval(s.Vals, _rnd);
            return p.Op == "<=" ? lhs - rhs : p.Op == ">=" ? rhs - lhs : Math.Abs(lhs - rhs);
        }

        internal double Infeasibility(COptQuestSolution s, out bool feasible)
        {
            double sum = 0, lhs, rhs;
            feasible = true;
            foreach (COptQuestStringConstraint c in _cons)
            {
                double v = Violation(c.P(), s, out lhs, out rhs);
                if (v <= Tolerance(rhs)) continue;
                feasible = false;
                sum += double.IsNaN(v) ? double.MaxValue : v;
            }
            return sum;
        }

        internal double ObjectiveOf(COptQuestSolution s) { return _obj == null ? 0 : _obj.P().Lhs.Eval(s.Vals, _rnd); }

        private void WriteCsv(COptQuestSolution s)
        {
            if (_csv == null) return;
            StringBuilder sb = new StringBuilder().Append(s.Iteration).Append(',').Append(s.Rep);
            for (int i = 0; i < _vars.Count; i++) sb.Append(',').Append(s.Val(i).ToString("R", CultureInfo.InvariantCulture));
            sb.Append(',').Append(s.Mean.ToString("R", CultureInfo.InvariantCulture)).Append(',').Append(s.Feasible ? "Feasible" : "Infeasible");
            File.AppendAllText(_csv, sb.AppendLine().ToString());
        }
        #endregion

        #region Handles
        internal int VarCount { get { return _vars.Count; } }
        internal COptQuestVariable Var(int i) { return _vars[i]; }

        internal Parsed Parse(string text, bool constraint)
        {
            return ExprParser.Parse(text, constraint, FindName, i => _vars[i].Kind == VarKind.User);
        }

        private int FindName(string name)
        {
            return _vars.FindIndex(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        // Handles from earlier definitions are resolved by name (and kind) within this model.
        internal int VarIndex(COptQuestVariable v)
        {
            if (v == null) throw new COptQuestException(ERR_HANDLE, "A variable handle is null.");
            int i = _vars.IndexOf(v);
            if (i < 0) i = _vars.FindIndex(x => (x.Kind == VarKind.User) == (v.Kind == VarKind.User) && string.Equals(x.Name, v.Name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new COptQuestException(ERR_HANDLE, "The variable " + v.Name + " is not part of this optimization.");
            return i;
        }

        internal COptQuestStringConstraint Con(COptQuestStringConstraint c)
        {
            if (c == null) throw new COptQuestException(ERR_HANDLE, "A constraint handle is null.");
            if (_cons.Contains(c)) return c;
            COptQuestStringConstraint own = _cons.Find(x => x.GetName() == c.GetName());
            if (own == null) throw new COptQuestException(ERR_HANDLE, "The constraint " + c.GetName() + " is not part of this optimization.");
            return own;
        }
        #endregion
    }
}
