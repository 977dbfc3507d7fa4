/*
 * Holds one optimization problem as edited in the UI: decision variables, output variables,
 * constraints, objectives, suggested solutions, best solutions, options and refine settings.
 * XmlSerializer reads and writes it with ProblemDefinition as the root element. Most members are
 * add, copy, delete, find, count and sort helpers over the public lists. Nearly all of them catch
 * exceptions, show them through OptQuestEx.ShowException and fall back to a default result. Change
 * tracking is split: _Modified records deletions made here, each item keeps its own Modified flag,
 * the Modified getter ORs them together and ClearModifiedStatus resets them. The Validate and
 * Feasible methods build a fresh Optimization around this object, then show or rethrow any error
 * or, in the task-list overloads, record it as an item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ELDENIA.Arena.UI.Visualization;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Navigation;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// XmlSerializer writes and reads this class under a ProblemDefinition root element. It
    /// includes public fields and public read/write properties that lack XmlIgnore; get-only
    /// properties such as IsEmpty and Modified are not written.
    /// </summary>
    [XmlRoot("ProblemDefinition")]
    public class ProblemDefinition
    {
        //public members:
        public ProblemDefinition()
        {
            // Every collection and settings object is created up front, so the loops elsewhere
            // never meet a null list on a newly built object, and XmlSerializer gets the
            // parameterless constructor it needs. _ResultsFile is left at its default of null.
            DecisionVars = new List<DecisionVariable>();
            OutputVars = new List<OutputVariable>();
            Constraints = new List<Constraint>();
            Objectives = new List<Objective>();
            SuggestedSolutions = new List<SuggestedSolution>();
            Options = new Options();
            BestSolutions = new List<BestSolution>();
            RefineSolutions = new RefineSolutions();
            _ModelName = "";
            Debug = false;
            _LoadFailed = false;
            _VB6OptFile = false;
            _Modified = false;
            _VaryingBoundsConstraint = null;
            _strOptName = "";
        }

        public bool Debug
        {
            get { return _Debug; }
            set { _Debug = value; }
        }

        public string ModelName
        {
            get { return _ModelName; }
            set { _ModelName = value; }
        }

        public string strOptName
        {
            get { return _strOptName; }
            set { _strOptName = value; }
        }

        /// <summary>
        /// True only when there are no decision variables, output variables, constraints or
        /// objectives. Suggested solutions, best solutions and options are not counted, so a
        /// problem holding only suggested solutions still reads as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (DecisionVars.Count > 0)
                    return (false);

                if (OutputVars.Count > 0)
                    return (false);

                if (Constraints.Count > 0)
                    return (false);

                if (Objectives.Count > 0)
                    return (false);

                return (true);
            }
        }

        /// <summary>
        /// Kept out of the XML. Nothing in this class sets it apart from the constructor, so it
        /// carries whatever callers record about a load.
        /// </summary>
        [XmlIgnore]
        public bool LoadFailed
        {
            get { return _LoadFailed; }
            set { _LoadFailed = value; }
        }

        /// <summary>
        /// Excluded from XML like LoadFailed; a run-time flag only, false after construction.
        /// </summary>
        [XmlIgnore]
        public bool VB6OptFile
        {
            get { return _VB6OptFile; }
            set { _VB6OptFile = value; }
        }

        /// <summary>
        /// Excluded from XML. It holds an object from the optimization library, is null after
        /// construction and is never read within this class.
        /// </summary>
        [XmlIgnore]
        public com.opttek.optquest.COptQuestStringConstraint VaryingBoundsConstraint
        {
            get { return _VaryingBoundsConstraint; }
            set { _VaryingBoundsConstraint = value; }
        }

        /// <summary>
        /// Counts only suggested solutions marked Included. ValidOptions uses it to decide whether
        /// running suggested solutions can stay switched on.
        /// </summary>
        public int NumUserSolutions
        {
            get
            {
                int count = 0;

                foreach (SuggestedSolution item in SuggestedSolutions)
                {
                    if (item.Included)
                        count++;
                }

                return (count);
            }
        }

        /// <summary>
        /// Written to XML with the rest and starts as null, since the constructor leaves
        /// _ResultsFile unset.
        /// </summary>
        public string ResultsFile
        {
            get { return _ResultsFile; }
            set { _ResultsFile = value; }
        }

        /// <summary>
        /// Stops at the first dirty source, checked in this order: the local _Modified flag set by
        /// the delete methods, decision variables, output variables, constraints, suggested
        /// solutions, objectives, Options and RefineSolutions. BestSolutions and the SuggestedValue
        /// flags inside solutions are not read here.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (_Modified)
                    return (true);

                if (VariablesModified())
                    return (true);

                foreach (OutputVariable output in OutputVars)
                {
                    if (output.Modified)
                        return (true);
                }

                if (ConstraintsModified())
                    return (true);

                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    if (sol.Modified)
                        return (true);
                }

                foreach (Objective obj in Objectives)
                {
                    if (obj.Modified)
                        return (true);
                }

                if (Options.Modified)
                    return (true);

                if (RefineSolutions.Modified)
                    return (true);

                return (false);
            }
        }

        /// <summary>
        /// True as soon as any decision variable, included or not, reports Modified; false for an
        /// empty list.
        /// </summary>
        public bool VariablesModified()
        {
            foreach (DecisionVariable var in DecisionVars)
            {
                if (var.Modified)
                    return (true);
            }

            return (false);
        }

        /// <summary>
        /// Same scan as VariablesModified, over Constraints; Included is not considered.
        /// </summary>
        public bool ConstraintsModified()
        {
            foreach (Constraint con in Constraints)
            {
                if (con.Modified)
                    return (true);
            }

            return (false);
        }

        /// <summary>
        /// Resets _Modified and the flag of every item and settings object the Modified getter
        /// reads, and also each SuggestedValue inside every suggested solution. BestSolutions have
        /// no flag cleared here.
        /// </summary>
        public void ClearModifiedStatus()
        {
            _Modified = false;

            foreach (DecisionVariable var in DecisionVars)
            {
                var.Modified = false;
            }

            foreach (OutputVariable output in OutputVars)
            {
                output.Modified = false;
            }

            foreach (Constraint con in Constraints)
            {
                con.Modified = false;
            }

            foreach (SuggestedSolution sol in SuggestedSolutions)
            {
                sol.Modified = false;

                foreach (SuggestedValue value in sol.SuggestedValues)
                {
                    value.Modified = false;
                }
            }

            foreach (Objective obj in Objectives)
            {
                obj.Modified = false;
            }

            Options.Modified = false;
            RefineSolutions.Modified = false;
        }

        //--------------------------------
        // Decision variable procedures:
        //--------------------------------

        public DecisionVariable AddVariable()
        {
            DecisionVariable newVar = null;

            try
            {
                newVar = new DecisionVariable();
                // MakeUniqueID must run before the Add. It scans DecisionVars, and a variable
                // already in the list would match its own VarID on every increment, so the loop
                // would never end.
                MakeUniqueID(newVar);
                DecisionVars.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        protected void MakeUniqueID(DecisionVariable newVar)
        {
            bool found;

            found = true;

            try
            {
                // Repeats full passes over DecisionVars until one pass bumps nothing, because
                // raising VarID past one variable can land on a variable already passed. Example
                // with existing IDs 2 then 1 and a new ID of 1: the first pass skips 2 and bumps
                // to 2 at the 1, the second pass bumps to 3 at the 2, and the third pass finds no
                // clash and ends with 3.
                while (found)
                {
                    found = false;

                    foreach (DecisionVariable var in DecisionVars)
                    {
                        // One increment always moves past this variable's fixed ID, so the inner
                        // loop body runs at most once per visit.
                        while (var.VarID == newVar.VarID)
                        {
                            found = true;
                            newVar.VarID = newVar.VarID + 1;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public DecisionVariable CopyVariable(DecisionVariable original)
        {
            try
            {
                DecisionVariable newVar = null;

                // The copy comes from DecisionVariable's copy constructor and is appended without
                // a MakeUniqueID call, so its VarID is whatever that constructor gives it.
                newVar = new DecisionVariable(original);
                DecisionVars.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public void SortVariablesByName()
        {
            System.Data.DataTable table = new System.Data.DataTable("Temporary");
            System.Data.DataColumn col = null;
            System.Data.DataRow row = null;
            DecisionVariable var = null;

            try
            {
                // Zero or one variable is already in order, so no table is built.
                if (DecisionVars.Count <= 1)
                {
                    return;
                }

                // Create table with name and object columns:
                col = new System.Data.DataColumn("name",
                        System.Type.GetType("System.String"));
                table.Columns.Add(col);

                col = new System.Data.DataColumn("object",
                        System.Type.GetType("System.Object"));
                table.Columns.Add(col);

                // Put all variables in the table:
                foreach (DecisionVariable var0 in DecisionVars)
                {
                    row = table.NewRow();
                    // The sort key is the linked simulation variable's SortName, not the decision
                    // variable's Name. The object column carries the variable itself so the sorted
                    // rows can be turned back into the list.
                    row[0] = var0.SimulationVar.SortName;
                    row[1] = var0;
                    table.Rows.Add(row);
                }

                // Get sorted records from temporary table:
                string strSortExpr = null;
                strSortExpr = "name ASC";

                // Select with a null filter returns every row ordered by the name column. A
                // DataTable compares strings case-insensitively unless its CaseSensitive is set,
                // so keys 'b', 'A', 'c' come back as 'A', 'b', 'c'.
                System.Data.DataRow[] SortedRecords = table.Select(null, strSortExpr);

                // Output the sorted records:
                DecisionVars.Clear();

                // The list was just cleared, and the same objects are re-added in sorted order; no
                // variable is created or dropped.
                foreach (System.Data.DataRow row0 in SortedRecords)
                {
                    var = (DecisionVariable)row0[1];
                    DecisionVars.Add(var);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public void DeleteVariable(DecisionVariable theVar)
        {
            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    // Matches by reference, so a distinct variable with the same contents is not
                    // removed.
                    if (Object.ReferenceEquals(var, theVar))
                    {
                        // Removing inside the foreach works only because the method returns right
                        // after; continuing the enumeration over a changed List would throw. A
                        // variable that is not in the list leaves both the list and _Modified
                        // unchanged.
                        DecisionVars.Remove(var);
                        _Modified = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        /// <summary>
        /// Counts only variables marked Included. The result is 0 for an empty list, or the count
        /// so far if an item throws.
        /// </summary>
        public int VariableCount()
        {
            int count = 0;

            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    if (var.Included)
                        count++;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (count);
        }

        public bool ValidVariables()
        {
            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    // Excluded variables are never checked, so an empty list, or one with no
                    // included variables, counts as valid. An exception gives false after the
                    // dialog.
                    if (var.Included && (var.Valid == false))
                        return (false);
                }

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool AllFixedValueVariables()
        {
            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    // An included variable is fixed when its lower bound is not below its upper
                    // bound, as with 5 and 5; one with 0 and 10 makes the result false. With no
                    // included variables the result is true.
                    if (var.Included && (var.LowerBound < var.UpperBound))
                        return (false);
                }

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public DecisionVariable FindVariableByName(string name)
        {
            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    // String.Compare without options is culture-aware and case-sensitive, so
                    // 'Cost' does not find 'cost'. The first match in list order wins.
                    if (String.Compare(var.Name, name) == 0)
                        return (var);
                }

                return (null);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public DecisionVariable FindVariable(SimulationVariable simVar)
        {
            try
            {
                foreach (DecisionVariable var in DecisionVars)
                {
                    // Matching is left to Match on each variable's linked simulation variable. The
                    // first match in list order is returned, or null if there is none.
                    if (var.SimulationVar.Match(simVar))
                        return (var);
                }

                return (null);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        //--------------------------------
        // Output variable procedures:
        //--------------------------------

        public OutputVariable AddOutputVariable()
        {
            try
            {
                OutputVariable newVar = null;

                newVar = new OutputVariable();
                // Appended at the end with no name set here; the overload taking a name places the
                // variable by comparison instead.
                OutputVars.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public OutputVariable AddOutputVariable(string name)
        {
            try
            {
                OutputVariable newVar = null;
                OutputVariable aVar = null;

                newVar = new OutputVariable();
                newVar.Name = name;

                // The new name goes in before the first existing name that sorts at or before it,
                // which gives descending order only when the list is already descending. If no
                // such name exists, including when the list is empty, the variable is added at
                // the end of OutputVars.
                for (int i = 0; i <= OutputVars.Count - 1; i++)
                {
                    // Example: with OutputVars named 'c' then 'a' and name 'b', index 0 is passed
                    // over because 'b' sorts before 'c'. At index 1, 'b' sorts after 'a', so the
                    // result is 'c', 'b', 'a'.
                    aVar = (OutputVariable)OutputVars[i];

                    //Insert alphabetically:
                    if (String.Compare(name, aVar.Name) >= 0)
                    {
                        OutputVars.Insert(i, newVar);
                        break;
                    }
                }

                // Contains tells whether the loop inserted the new object, so the Add runs only in
                // the no-insert case.
                if (!OutputVars.Contains(newVar))
                    OutputVars.Add(newVar);

                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public OutputVariable FindOutput(SimulationOutput simOut)
        {
            try
            {
                foreach (OutputVariable var in OutputVars)
                {
                    // Same first-match scan as FindVariable, using Match on each output's linked
                    // simulation output.
                    if (var.SimulationOutput.Match(simOut))
                        return (var);
                }

                return (null);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public OutputVariable CopyOutputVariable(OutputVariable original)
        {
            try
            {
                OutputVariable newVar = null;

                // The copy is appended at the end and keeps whatever name the copy constructor
                // gives it; outputs get no unique-name step.
                newVar = new OutputVariable(original);
                OutputVars.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        } 

        public void DeleteOutputVariable(OutputVariable theVar)
        {
            try
            {
                foreach (OutputVariable var in OutputVars)
                {
                    if (Object.ReferenceEquals(var, theVar))
                    {
                        // As in DeleteVariable, returning right after Remove ends the foreach
                        // before the changed list is enumerated again.
                        OutputVars.Remove(var);
                        _Modified = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public int OutputVariableCount()
        {
            int count = 0;

            try
            {
                foreach (OutputVariable var in OutputVars)
                {
                    if (var.Included)
                        count++;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (count);
        }

        public void SortOutputVariablesByName()
        {
            // Create temporary table:
            System.Data.DataTable table = new System.Data.DataTable("Temporary");
            System.Data.DataColumn col = null;

            try
            {
                if (OutputVars.Count <= 1)
                {
                    return;
                }

                // Create table with name and object columns:
                col = new System.Data.DataColumn("name",
                        System.Type.GetType("System.String"));
                table.Columns.Add(col);

                col = new System.Data.DataColumn("object",
                        System.Type.GetType("System.Object"));
                table.Columns.Add(col);

                System.Data.DataRow row = null;

                // Put all variables in the table:
                foreach (OutputVariable var in OutputVars)
                {
                    row = table.NewRow();
                    // Sorted by the linked simulation output's SortName, through the same
                    // temporary table as SortVariablesByName.
                    row[0] = var.SimulationOutput.SortName;
                    row[1] = var;
                    table.Rows.Add(row);
                }

                // Get sorted records from temporary table:
                string strSortExpr = null;
                strSortExpr = "name ASC";

                System.Data.DataRow[] SortedRecords = table.Select(null, strSortExpr);

                // Output the sorted records:
                OutputVariable var0 = null;
                OutputVars.Clear();

                foreach (System.Data.DataRow row0 in SortedRecords)
                {
                    var0 = (OutputVariable)row0[1];
                    OutputVars.Add(var0);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public OutputVariable FindOutputVariableByName(string name)
        {
            try
            {
                foreach (OutputVariable var in OutputVars)
                {
                    // Culture-aware, case-sensitive name match; the first match wins.
                    if (String.Compare(var.Name, name) == 0)
                        return (var);
                }

                return (null);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        //--------------------------------
        // Constraint procedures:
        //--------------------------------

        public Constraint CloneConstraint(Constraint var)
        {
            try
            {
                Constraint newVar = null;

                newVar = new Constraint(var);
                // The clone is named before it is added, so GetUniqueName checks only existing
                // constraints. With 'Constraint 1' and 'Constraint 2' taken, the clone is named
                // 'Constraint 3'.
                newVar.Name = GetUniqueName("Constraint", 1, "Constraint");
                Constraints.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public Constraint AddConstraint()
        {
            try
            {
                Constraint newCon = null;

                // Appended with whatever name the default Constraint constructor sets; no
                // unique-name step runs here, unlike CloneConstraint.
                newCon = new Constraint();
                Constraints.Add(newCon);
                return (newCon);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }
        
        public void DeleteConstraint(Constraint theCon)
        {
            try
            {
                foreach (Constraint con in Constraints)
                {
                    if (Object.ReferenceEquals(con, theCon))
                    {
                        Constraints.Remove(con);
                        _Modified = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public void DeleteLastConstraint(Constraint theCon)
        {
            try
            {
                foreach (Constraint con in Constraints)
                {
                    // Unlike DeleteConstraint, this matches on ID text rather than reference, so a
                    // different object carrying the same ID removes the first constraint in the
                    // list with that ID. String.Compare also treats two null IDs as equal.
                    if (String.Compare(theCon.ID, con.ID) == 0)
                    {
                        Constraints.Remove(con);
                        _Modified = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public int ConstraintCount()
        {
            int count = 0;

            try
            {
                foreach (Constraint con in Constraints)
                {
                    if (con.Included)
                        count++;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (count);
        }

        public bool ValidConstraints()
        {
            try
            {
                foreach (Constraint con in Constraints)
                {
                    // Only included constraints need a valid expression, so an empty list counts
                    // as valid.
                    if (con.Included && (con.ValidExpression == false))
                        return (false);
                }

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool ConstraintExists(Constraint theCon)
        {
            try
            {
                foreach (Constraint con in Constraints)
                {
                    // Reference test: a different Constraint object with equal contents is
                    // reported as absent.
                    if (Object.ReferenceEquals(con, theCon))
                        return (true);
                }

                return (false);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public void SortConstraintsByName()
        {
            // Create temporary table:
            System.Data.DataTable table = new System.Data.DataTable("Temporary");

            try
            {
                if (Constraints.Count <= 1)
                {
                    return;
                }

                // Create table with name and object columns:
                System.Data.DataColumn col = new System.Data.DataColumn("name",
                        System.Type.GetType("System.String"));
                table.Columns.Add(col);

                col = new System.Data.DataColumn("object",
                        System.Type.GetType("System.Object"));
                table.Columns.Add(col);
                System.Data.DataRow row = null;

                // Put all constraints in the table:
                foreach (Constraint con in Constraints)
                {
                    row = table.NewRow();
                    // Constraints are sorted by their own Name, not by a simulation SortName.
                    row[0] = con.Name;
                    row[1] = con;
                    table.Rows.Add(row);
                }

                // Get sorted records from temporary table:
                string strSortExpr = null;
                strSortExpr = "name ASC";

                System.Data.DataRow[] SortedRecords = table.Select(null, strSortExpr);

                // Output the sorted records:
                Constraint con0 = null;
                Constraints.Clear();

                foreach (System.Data.DataRow row0 in SortedRecords)
                {
                    con0 = (Constraint)row0[1];
                    Constraints.Add(con0);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public bool HasNonLinearConstratint()
        {
            try
            {
                foreach (Constraint con in Constraints)
                {
                    // True when any included constraint is flagged as not linear; excluded ones
                    // are ignored. An exception shows the dialog and then reports false.
                    if (con.Included && (con.LinearExpression == false))
                        return (true);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        //--------------------------------
        // Objective procedures:
        //--------------------------------

        public Objective CloneObjective(Objective var)
        {
            try
            {
                Objective newVar = null;

                newVar = new Objective(var);
                // Named in the same way as CloneConstraint, but against existing objectives: with
                // only 'Objective 1' taken, the clone becomes 'Objective 2'.
                newVar.Name = GetUniqueName("Objective", 1, "Objective");
                Objectives.Add(newVar);
                return (newVar);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public Objective AddObjective()
        {
            try
            {
                Objective newObj = null;

                newObj = new Objective();
                Objectives.Add(newObj);
                return (newObj);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public void DeleteObjective(Objective theObj)
        {
            try
            {
                foreach (Objective obj in Objectives)
                {
                    // Reference match and immediate return, as in the other delete methods;
                    // _Modified is set only when something was removed.
                    if (Object.ReferenceEquals(obj, theObj))
                    {
                        Objectives.Remove(obj);
                        _Modified = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public Objective ActiveObjective()
        {
            try
            {
                if (Objectives.Count == 0)
                    return (null);

                // Returns the first objective with Active set. If several are active, the later
                // ones are never returned; with none active, or an empty list, the result is null.
                foreach (Objective obj in Objectives)
                {
                    if (obj.Active)
                        return (obj);
                }

                return (null);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public bool ValidObjective()
        {
            try
            {
                // ActiveObjective scans the list twice, once for the null test and once for the
                // expression. The result is false when no objective is active or the active one's
                // expression is not valid.
                if (ActiveObjective() == null)
                    return (false);

                if (ActiveObjective().ValidExpression == false)
                    return (false);

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public void SortObjectivesByName()
        {
            System.Data.DataTable table = new System.Data.DataTable("Temporary");

            try
            {
                if (Objectives.Count <= 1)
                {
                    return;
                }

                // Create table with name and object columns:
                System.Data.DataColumn col = new System.Data.DataColumn("name",
                        System.Type.GetType("System.String"));
                table.Columns.Add(col);

                col = new System.Data.DataColumn("object",
                        System.Type.GetType("System.Object"));
                table.Columns.Add(col);
                System.Data.DataRow row = null;

                // Put all objectives in the table:
                foreach (Objective obj in Objectives)
                {
                    row = table.NewRow();
                    // Sorted by objective Name, using the same temporary-table approach as the
                    // other sort methods.
                    row[0] = obj.Name;
                    row[1] = obj;
                    table.Rows.Add(row);
                }

                // Get sorted records from temporary table:
                string strSortExpr = null;
                strSortExpr = "name ASC";

                System.Data.DataRow[] SortedRecords = table.Select(null, strSortExpr);

                // Output the sorted records:
                Objective obj0 = null;
                Objectives.Clear();

                foreach (System.Data.DataRow row0 in SortedRecords)
                {
                    obj0 = (Objective)row0[1];
                    Objectives.Add(obj0);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public bool ObjectiveExists(Objective theObj)
        {
            try
            {
                foreach (Objective obj in Objectives)
                {
                    if (Object.ReferenceEquals(obj, theObj))
                        return (true);
                }

                return (false);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public void SortSuggestedSolutionsByName()
        {
            System.Data.DataTable table = new System.Data.DataTable("Temporary");

            try
            {
                if (SuggestedSolutions.Count <= 1)
                {
                    return;
                }

                // Create table with name and object columns:
                System.Data.DataColumn col = new System.Data.DataColumn("name",
                        System.Type.GetType("System.String"));
                table.Columns.Add(col);

                col = new System.Data.DataColumn("object",
                        System.Type.GetType("System.Object"));
                table.Columns.Add(col);
                System.Data.DataRow row = null;

                // Put all solutions in the table:
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    row = table.NewRow();
                    // Sorted by solution Name.
                    row[0] = sol.Name;
                    row[1] = sol;
                    table.Rows.Add(row);
                }

                // Get sorted records from temporary table:
                string strSortExpr = null;
                strSortExpr = "name ASC";

                System.Data.DataRow[] SortedRecords = table.Select(null, strSortExpr);

                // Output the sorted records:
                SuggestedSolution sol0 = null;
                SuggestedSolutions.Clear();

                foreach (System.Data.DataRow row0 in SortedRecords)
                {
                    sol0 = (SuggestedSolution)row0[1];
                    SuggestedSolutions.Add(sol0);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public void InitSuggestedSolutions()
        {
            try
            {
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    // Every suggested solution is handed this problem's DecisionVars list, the
                    // same list AddSuggestedSolution passes to new solutions.
                    sol.DecVars = DecisionVars;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public SuggestedSolution AddSuggestedSolution()
        {
            SuggestedSolution newSol = null;

            try
            {
                // New solutions are built against the current DecisionVars list.
                newSol = new SuggestedSolution(DecisionVars);
                SuggestedSolutions.Add(newSol);
                return (newSol);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public SuggestedSolution CopySuggestedSolution(SuggestedSolution original)
        {
            try
            {
                SuggestedSolution newSol = null;

                // The copy keeps the original's name; CloneSuggestedSolution is the variant that
                // gives it a fresh one.
                newSol = new SuggestedSolution(original);
                SuggestedSolutions.Add(newSol);
                return (newSol);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public SuggestedSolution CloneSuggestedSolution(SuggestedSolution original)
        {
            try
            {
                SuggestedSolution newSol = null;

                newSol = new SuggestedSolution(original);
                // The base name 'Suggested Solution' must match the case label in
                // IsItemNameUnique, or no existing name would be found. With none taken, the clone
                // becomes 'Suggested Solution 1'.
                newSol.Name = GetUniqueName("Suggested Solution", 1, "Suggested Solution");
                SuggestedSolutions.Add(newSol);
                return (newSol);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public void DeleteSuggestedSolution(SuggestedSolution theSol)
        {
            try
            {
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    if (Object.ReferenceEquals(sol, theSol))
                    {
                        // Uses break rather than return, with the same effect: enumeration stops
                        // right after the Remove.
                        SuggestedSolutions.Remove(sol);
                        _Modified = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public bool SuggestedSolutionExists(SuggestedSolution theSol)
        {
            try
            {
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    if (Object.ReferenceEquals(sol, theSol))
                        return (true);
                }

                return (false);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public BestSolution AddBestSolution()
        {
            try
            {
                BestSolution aSol = null;

                aSol = new BestSolution();
                BestSolutions.Add(aSol);
                return (aSol);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (null);
        }

        public void DeleteBestSolution(BestSolution theBes)
        {
            try
            {
                foreach (BestSolution aSol in BestSolutions)
                {
                    if (Object.ReferenceEquals(aSol, theBes))
                    {
                        // Unlike the other delete methods, removing a best solution does not set
                        // _Modified.
                        BestSolutions.Remove(aSol);
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public int BestSolutionCount()
        {
            int count = 0;

            try
            {
                foreach (BestSolution aSol in BestSolutions)
                {
                    // Counts best solutions whose bInclude flag is set.
                    if (aSol.bInclude)
                        count++;
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (count);
        }

        public bool ValidBestSolution()
        {
            try
            {
                foreach (BestSolution aSol in BestSolutions)
                {
                    if (aSol.bInclude)
                        return (true);
                }

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool DuplicateSolution(SuggestedSolution theSol)
        {
            try
            {
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    // The solution itself is skipped by reference, so it is compared only with the
                    // others. AreEqual decides what counts as a duplicate.
                    if ((Object.ReferenceEquals(sol, theSol) == false) &&
                        sol.AreEqual(theSol))
                        return (true);
                }
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool ValidUserSolutions()
        {
            bool allValid = true;
            try
            {
                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    if (sol.Included)
                    {
                        // An included solution already marked invalid ends the scan at once with
                        // false, and the remaining solutions get no bounds check. Excluded
                        // solutions are skipped entirely.
                        if (sol.Valid == false)
                            return (false);

                        // An included solution with bad bounds is marked invalid here, and the
                        // method returns false once every included solution is checked.
                        if (sol.ValidBounds() == false)
                        {
                            sol.Valid = false;
                            allValid = false;
                        }
                    }
                }

                return (allValid);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool ValidOptions()
        {
            // If running suggested solutions is requested but none is included, the option is
            // switched off here as a side effect. Example: RunSuggestedSolutions true,
            // NumUserSolutions 0 and AutoStop set clears the option, and the result is then
            // Options.Valid.
            if (Options.RunSuggestedSolutions && (NumUserSolutions == 0))
            {
                Options.RunSuggestedSolutions = false;

                // With the option cleared and no stop rule set (auto, manual or iteration count),
                // the options are not valid.
                if ((Options.AutoStop == false) && (Options.ManualStop == false)
                    && (Options.IterationCountStop == false))
                    return (false);
            }

            // Reached when no stop rule forced false; the answer is whatever Options.Valid
            // reports.
            return (Options.Valid);
        }

        public bool FeasibleUserSolutions()
        {
            Optimization opt;

            try
            {
                // A new Optimization over this problem, with null as its second argument, is built
                // on every call.
                opt = new Optimization(this, null);
                opt.CheckUserSolutions();

                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    // Only an INFEASIBLE state on an included solution fails the check; excluded
                    // solutions and any other ConstraintFeasible value pass.
                    if (sol.Included && (sol.ConstraintFeasible ==
                        SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                        return (false);
                }

                return (true);
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }

            return (false);
        }

        public bool FeasibleUserSolutions(ref List<TaskListItemBase> items)
        {
            Optimization opt;

            try
            {
                opt = new Optimization(this, null);
                // Problems the check finds are added to items.
                opt.CheckUserSolutions(ref items);

                foreach (SuggestedSolution sol in SuggestedSolutions)
                {
                    if (sol.Included && (sol.ConstraintFeasible ==
                        SuggestedSolution.ConstraintFeasibleType.INFEASIBLE))
                        return (false);
                }

                return (true);
            }
            catch (Exception exc)
            {
                // Unlike the overload without items, an exception here becomes an error item
                // carrying its message instead of a dialog, and the method returns false.
                items.Add(ValidationHelper.CreateError(null, exc.Message));
            }

            return (false);
        }

        public void ValidateProblem()
        {
            try
            {
                Optimization opt = new Optimization(this, null);

                // Any failure is shown through OptQuestEx.ShowException rather than passed back to
                // the caller.
                opt.ValidateProblem();
            }
            catch (Exception exc)
            {
                OptQuestEx.ShowException(exc);
            }
        }

        public void ValidateConstraint(Constraint cons)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Both catch blocks rethrow, so errors from CheckConstraint reach the caller
                // instead of a dialog.
                opt.CheckConstraint(cons);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void ValidateConstraint(Constraint cons, ref List<TaskListItemBase> items)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Errors caught here, from the library or otherwise, become error items in items;
                // if items is null they are dropped.
                opt.CheckConstraint(cons, ref items);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
            catch (Exception exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
        }

        public void ValidateObjective(Objective obj)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // As in ValidateConstraint, both catch blocks pass errors from CheckObjective on
                // to the caller.
                opt.CheckObjective(obj);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void ValidateObjective(Objective obj, ref List<TaskListItemBase> items)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Caught errors are turned into error items, and dropped when items is null.
                opt.CheckObjective(obj, ref items);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
            catch (Exception exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
        }

        public void ValidateUserSolutions()
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Errors from checking all user solutions propagate to the caller.
                opt.CheckUserSolutions();
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void ValidateUserSolution(SuggestedSolution userSol)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Checks one solution; errors propagate to the caller.
                opt.CheckUserSolution(userSol);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void ValidateUserSolution(SuggestedSolution userSol, ref List<TaskListItemBase> items)
        {
            Optimization opt = null;

            try
            {
                opt = new Optimization(this, null);
                // Caught errors are turned into error items, and dropped when items is null.
                opt.CheckUserSolution(userSol, ref items);
            }
            catch (com.opttek.optquest.COptQuestException exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
            catch (Exception exc)
            {
                if (items != null)
                    items.Add(ValidationHelper.CreateError(null, exc.Message));
            }
        }

        public string GetUniqueName(string baseName, int index, string sType)
        {
            // An index of 0 or below gives the bare base name; otherwise the index follows after a
            // space, as in 'Objective 3'.
            string strName = index > 0 ? String.Format("{0} {1}", baseName, index) : baseName;

            if (!IsItemNameUnique(strName, sType))
            {
                index++;
                // Each taken name recurses with the next index, so the recursion depth equals the
                // number of consecutive taken names.
                return GetUniqueName(baseName, index, sType);
            }
            return strName;
        }

        private bool IsItemNameUnique(string sName,string sType)
        {
            // The type string selects which list is searched. Any value other than the three cases
            // searches nothing, so the name is reported as unique.
            switch (sType)
            {
                case "Constraint":
                    foreach (Constraint cons in this.Constraints)
                    {
                        // String.Equals here is ordinal and case-sensitive, so 'constraint 1' does
                        // not clash with 'Constraint 1'.
                        if (String.Equals(cons.Name, sName))
                            return false;
                    }
                    break;
                case "Objective":
                    foreach (Objective cons in this.Objectives)
                    {
                        if (String.Equals(cons.Name, sName))
                            return false;
                    }
                    break;
                case "Suggested Solution":
                    foreach (SuggestedSolution cons in this.SuggestedSolutions)
                    {
                        if (String.Equals(cons.Name, sName))
                            return false;
                    }
                    break;
            }
            return true;
        }

        public void CheckConstraint(Constraint con, string expression,
                                    ref List<TaskListItemBase> items)
        {
            // An empty expression marks the constraint invalid and not linear without building an
            // Optimization; a null expression would throw here. The expression text is only tested
            // for length, and ValidateConstraint checks con as it stands.
            if (expression.Length == 0)
            {
                con.ValidExpression = false;
                con.LinearExpression = false;
                return;
            }
            ValidateConstraint(con, ref items);
        }

        public void CheckObjective(Objective obj, string expression,
                                   ref List<TaskListItemBase> items)
        {
            // Same rule as CheckConstraint: an empty expression marks the objective invalid and
            // not linear without any library check.
            if (expression.Length == 0)
            {
                obj.ValidExpression = false;
                obj.LinearExpression = false;
                return;
            }
            ValidateObjective(obj, ref items);
        }

        public void CheckSuggestSolution(SuggestedSolution sol, ref List<TaskListItemBase> items)
        {
            // A solution with bad bounds is returned from as it is, with ConstraintFeasible left
            // untouched.
            if (sol.ValidBounds() == false)
                return;

            // With no constraints there is nothing to violate, so the solution is marked FEASIBLE
            // without building an Optimization.
            if (Constraints.Count > 0)
                ValidateUserSolution(sol, ref items);
            else
                sol.ConstraintFeasible = SuggestedSolution.ConstraintFeasibleType.FEASIBLE;
        }
        private string _ModelName;
        private bool _LoadFailed;
        private bool _VB6OptFile;
        /// <summary>
        /// Set only by the delete methods for variables, outputs, constraints, objectives and
        /// suggested solutions; edits to items live in each item's own flag.
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Has no access modifier, so it is private and reached only through the
        /// VaryingBoundsConstraint property.
        /// </summary>
        com.opttek.optquest.COptQuestStringConstraint _VaryingBoundsConstraint;
        /// <summary>
        /// XmlSerializer writes public list fields as child elements named after the fields.
        /// </summary>
        public List<DecisionVariable> DecisionVars;
        public List<OutputVariable> OutputVars;
        public List<Constraint> Constraints;
        public List<Objective> Objectives;
        public List<SuggestedSolution> SuggestedSolutions;
        public Options Options;
        public List<BestSolution> BestSolutions;
        /// <summary>
        /// Has no initializer and is not set by the constructor, so it stays null until ResultsFile
        /// is assigned.
        /// </summary>
        string _ResultsFile;
        bool _Debug;
        string _strOptName;
        public RefineSolutions RefineSolutions;
    }
}
