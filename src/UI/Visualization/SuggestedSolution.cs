using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Windows.Forms;

using System.Net.Security;


using ELDENIA.DataStore.Engine;



using ELDENIA.ADK.UI;

/// <summary>
/// This class is used to manage and store solutions
/// The Optquest engine creates these as suggested solutions.
/// The APPENDER stores them into a sorted order using the 
/// Provider and Engine DAO objects.
/// </summary>
namespace ELDENIA.Arena.UI.Visualization
{
    [Serializable]
    public class SuggestedSolution : IMember
    {
        private const string ID_PREFIX = "OPT_SS";
        /// <summary>
        /// Shared by every instance and incremented by every constructor, so IDs run OPT_SS_1,
        /// OPT_SS_2 and so on in creation order. It is never reset, and a copy takes the next
        /// number rather than the original's.
        /// </summary>
        protected static int _index = 1;

        protected string m_Name;
        protected bool m_included;
        protected bool m_Modified;
        protected bool m_valid;
        protected bool m_New;

        protected ConstraintFeasibleType m_constraintFeasible;

        protected List<SuggestedValue> m_suggestedValues;
        protected List<DecisionVariable> m_decVars;

        protected string m_BestSolutionID;

        protected string m_ID;

        public enum ConstraintFeasibleType
        {
            FEASIBLE,
            INFEASIBLE,
            UNDETERMINED,
            NOTCHECKED,
            BADCONSTRAINT
        }

        #region Resources

        //Resource BaseFile
        //Named resource = /CachedObject/SuggestedSolutionStrings/resources
        protected virtual String MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.SuggestedSolutionStrings";
            }
        }

        public string BestSolutionID
        {
            get { return m_BestSolutionID; }
            set
            {
                // Assigns only on change. Unlike Name and Included, it does not set Modified.
                if (!m_BestSolutionID.Equals(value))
                {
                    m_BestSolutionID = value;
                }
            }
        }

        #endregion

        public bool Included
        {
            get { return m_included; }
            set 
            {
                //when set notify the db to update
                if (m_included != value)
                {
                    m_included = value;
                    m_Modified = true;
                }
            }
        }
        public bool Valid
        {
            get { return m_valid; }
            set { m_valid = value; }
        }
        /// <summary>
        /// used by the Appender to determine how to write to the database
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool NewSolution
        {
            get { return m_New; }
            set { m_New = value; }
        }

        /// <summary>
        /// Solution "String" array from c++
        /// </summary>
        public List<SuggestedValue> SuggestedValues
        {
            get { return m_suggestedValues; }
            set { m_suggestedValues = value; }
        }

        public ConstraintFeasibleType ConstraintFeasible
        {
            get { return m_constraintFeasible; }
            set { m_constraintFeasible = value; }
        }

        /// <summary>
        /// indicates editing in a gui that must signal database update
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Modified
        {
            // True if this object's flag or any SuggestedValue's flag is set. The setter touches
            // only this object's flag, so assigning false still leaves the getter true while any
            // value reports Modified.
            get 
            {
                //when member get modified notify the database to update
                if (m_Modified)
                {
                    return true;
                }
                //check values for modified
                foreach (SuggestedValue sv in m_suggestedValues)
                {
                    if (sv.Modified)
                    {
                        return true;
                    }
                }

                return false;            
            }
            set { m_Modified = value; }
        }

        /// <summary>
        /// This is not included in serialization !!!!!!!!!!!!!
        /// Get the DecisionVariables list - not native to source
        /// Updated when reading xml solutions file
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<DecisionVariable> DecVars{
            get { return m_decVars; }
            set { m_decVars = value; }
        }

        //==============================================
        // CTors ========================================
        //==============================================

        public SuggestedSolution()
        {
            ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            m_Name = resources.GetString("STR_DEFAULTNAME");

            // DecVars stays null until assigned. GetVarByID, ValidBounds and GetValue for an id
            // not yet held all iterate it, so it must be set before any of them runs.
            m_decVars = null;

            m_included = true;
            m_valid = false;
            m_Modified = false;

            m_constraintFeasible = ConstraintFeasibleType.NOTCHECKED;
            m_suggestedValues = new List<SuggestedValue>();
            //give it an ID
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);

            m_BestSolutionID = "";
        }

        public SuggestedSolution(List<DecisionVariable> varList)
        {
            ResourceManager resources = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
            m_Name = resources.GetString("STR_DEFAULTNAME");

            m_decVars = varList;

            m_included = true;
            m_valid = false;
            m_Modified = false;

            m_constraintFeasible = ConstraintFeasibleType.NOTCHECKED;
            m_suggestedValues = new List<SuggestedValue>();
            //give it an ID
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);

            m_BestSolutionID = "";
        }

        public SuggestedSolution(SuggestedSolution original)
        {
            SuggestedValue sval;

            m_Name = original.Name;

            // The decision-variable list is shared with original, not copied. The values are
            // rebuilt as new SuggestedValue objects.
            m_decVars = original.m_decVars;

            m_included = original.Included;
            m_valid = original.Valid;
            // Takes original's combined Modified, so a pending edit in any of its values marks the
            // copy modified.
            m_Modified = original.Modified;
            
            m_constraintFeasible = original.ConstraintFeasible;

            m_suggestedValues = new List<SuggestedValue>();
            foreach (SuggestedValue val in original.SuggestedValues)
            {
                sval = new SuggestedValue(val);
                m_suggestedValues.Add(sval);
            }

            //give it an ID
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);

            m_BestSolutionID = original.BestSolutionID;
        }
        //==============================================
        // Methods ======================================
        //==============================================

        public void SetEqual(SuggestedSolution original)
        {
            // Fields are assigned directly, bypassing the Name and Included setters, and Modified
            // is taken from original instead. ID and DecVars keep this object's values.
            m_Name = original.Name;

            m_included = original.Included;
            m_valid = original.Valid;
            m_Modified = original.Modified;

            m_constraintFeasible = original.ConstraintFeasible;

            // Updates only values already in this list, and ids held only by original are not
            // added. original.GetValue appends to original's list any id it lacks.
            foreach (SuggestedValue val in SuggestedValues)
            {
                val.Value = original.GetValue(val.VarID);
            }

            m_BestSolutionID = original.BestSolutionID;
        }
        /// <summary>
        /// Used When opening a suggested solutions list
        /// </summary>
        /// <param name="varID"></param>
        /// <returns></returns>
        public double GetValue(long varID)
        {
            // A read can grow the list. A missing id gets a new SuggestedValue seeded from the
            // matching DecisionVariable's SuggestedValue, or left at its default when none
            // matches, and it is appended before the method returns.
            foreach (SuggestedValue val in m_suggestedValues)
            {
                if (val.VarID == varID)
                {
                    return val.Value;
                }
            }

            SuggestedValue newVal = new SuggestedValue();
            newVal.VarID = varID;
            foreach (DecisionVariable dicVar in DecVars)
            {
                if (dicVar.VarID == varID)
                {
                    newVal.Value = dicVar.SuggestedValue;
                    break;
                }
            }

            m_suggestedValues.Add(newVal);
            return newVal.Value;
        }

        public void SetValue(DecisionVariable theVar, double value)
        {
            // Updates the first value with the same VarID, or appends a new one. The solution's
            // own Modified flag is not set here.
            foreach (SuggestedValue val in m_suggestedValues)
            {
                if (val.VarID == theVar.VarID)
                {
                    val.Value = value;
                    return;
                }
            }

            //if we are here we need to create a value for the var
            SuggestedValue newVal = new SuggestedValue();
            newVal.VarID = theVar.VarID;
            newVal.Value = value;
            m_suggestedValues.Add(newVal);
        }
        /// <summary>
        /// Tests if values are the same use for finding duplicates callback in the tester dll
        /// </summary>
        /// <param name="sol"></param>
        /// <returns></returns>
        public bool AreEqual(SuggestedSolution sol)
        {
            // Checks only the ids carried by sol, using exact double equality. Values this
            // solution holds beyond them are ignored, and GetValue may append ids it lacks to this
            // list.
            try
            {
                //ID is not available - find encumbent
                foreach (SuggestedValue val in sol.SuggestedValues)
                {
                    if (GetValue(val.VarID) != val.Value)
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                OptQuestEx.ShowException(ex);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Test the index e.g. array[1,1]=1, stepsize =2, upper=3 lower=1 is invalid
        /// Also checks against vartype
        /// </summary>
        /// <returns></returns>
        public bool ValidBounds()
        {
            DecisionVariable dicVar = null;
            OQDouble independentValue = null;

            try
            {
                // Valid is reset to true and cleared at the first failing value, where the method
                // stops. Variables whose Included flag is false are skipped.
                Valid = true;
                foreach (SuggestedValue val in m_suggestedValues)
                {
                    // A value whose variable is gone from DecVars (e.g. an array element whose add
                    // was undone) is skipped like an excluded one.
                    dicVar = GetVarByID(val.VarID);
                    if (dicVar != null && dicVar.Included)
                    {
                        // Bounds are inclusive, so a value equal to LowerBound or UpperBound
                        // passes. A continuous variable gets only this check.
                        if ((val.Value < dicVar.LowerBound) | (val.Value > dicVar.UpperBound))
                        {
                            Valid = false;
                            return false;
                        }
                        //check type disc, int
                        if ((dicVar.Type == DecisionVariable.VariableType.VARDISCRETE)
                           || (dicVar.Type == DecisionVariable.VariableType.VARINTEGER))
                        {
                            //OptQuest is a bit off on discrete if we are using 0.001
                            if (dicVar.DiscreteStepSize < 1)
							{
							    // The offset from LowerBound must be a whole number of steps. For
							    // a step below 1, all terms are first scaled by 1000. For example,
							    // value 1.5, lower 1 and step 0.25 give (1500 - 1000) % 250 = 0,
							    // which is valid.
							    independentValue = new OQDouble((val.Value*1000 - dicVar.LowerBound*1000)%(dicVar.DiscreteStepSize*1000));
							}
							else
							{
							    // Value 7, lower 1 and step 2 give 6 % 2 = 0, which is valid.
							    // Value 4 gives 3 % 2 = 1, which is invalid.
							    independentValue = new OQDouble((val.Value - dicVar.LowerBound) % dicVar.DiscreteStepSize);
							}
                            // A remainder just below the step is residue as well (3.3 % 1.1).
                            if (independentValue.EQ(0) || independentValue.EQ(dicVar.DiscreteStepSize < 1 ? dicVar.DiscreteStepSize * 1000 : dicVar.DiscreteStepSize))
                            {
                                // A discrete or integer value that passes skips the binary check
                                // and moves to the next value.
                                continue;
                            }
                            else
                            {
                                Valid = false;
                                return false;
                            }
                        }

                        //check type = binary
                        if (dicVar.Type == DecisionVariable.VariableType.VARBINARY)
                        {
                            // Binary values must be exactly 0 or 1.
                            if (!((val.Value == 0) || (val.Value == 1)))
                            {
                                Valid = false;
                                return false;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                OptQuestEx.ShowException(ex);
                return false;
            }

            //if we are here all is good
            return true;
        }

        public DecisionVariable GetVarByID(long theID)
        {
            // Linear search where the first match wins, and null is returned when none matches.
            // m_decVars must be set.
            foreach (DecisionVariable theVar in m_decVars)
            {
                if (theVar.VarID == theID)
                {
                    return theVar;
                }
            }

            return null;
        }

        #region IMember Interface
        public string ID
        {
            get { return m_ID; }
        }
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Sets Modified only when the name actually changes.
                if (!m_Name.Equals(value))
                {
                    m_Name = value;
                    m_Modified = true;
                }
            }
        }
        public object Owner
        {
            // Of the IMember members, only ID and Name are supported. Owner, Root, IsUsed,
            // IsUsedBy and Remove always throw NotSupportedException.
            get { throw new NotSupportedException(); }
        }
        public object Root
        {
            get { throw new NotSupportedException(); }
        }
        public bool IsUsed
        {
            get { throw new NotSupportedException(); }
        }
        public string[] IsUsedBy
        {
            get { throw new NotSupportedException(); }
        }
        public void Remove()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
