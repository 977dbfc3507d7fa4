/*
 * Models one decision variable of an optimization problem: its ID, name, type, bounds, suggested
 * value, step size and inclusion flag, with a link to a SimulationVariable and to optimizer-side
 * COptQuestVariable objects. Most setters raise m_Modified only when the value actually changes.
 * The TypeAsString setter raises it on any call, and OptVal, Valid, Modified, OptQuestVar and
 * SimulationVar never raise it. Display texts come from a ResourceManager built on demand from
 * MyStrings, and TypeDisplay keeps a second enum in step with m_Type. SetEqual backs the copy
 * constructor, and CheckBounds tests candidate bounds against the variable's current type.
 */
using System;
using System.Resources;
using System.Xml.Serialization;
using com.opttek.optquest;
using ELDENIA.DataStore.Engine;
using ELDENIA.ADK.UI;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Decision variable of an optimization problem.
    /// </summary>
    [Serializable]
    public class DecisionVariable : ELDENIA.DataStore.Engine.IMember
    {
        #region Declarations
        //For uniquly identifying these items in our "backing store".
        private const string ID_PREFIX = "OPT_DV";

        /// <summary>
        /// Unique key, taken from the clock's ticks on construction and copied by SetEqual; ID adds
        /// a prefix to it to form the backing-store identifier.
        /// </summary>
        protected long m_varID;
        /// <summary>
        /// Starts as the localized STR_DEFAULTNAME; the Name setter calls Equals on it, so it is
        /// expected to be non-null.
        /// </summary>
        protected string m_Name;
        protected string m_Descr;

        /// <summary>
        /// Optimizer-facing type. Its numbers differ from VariableTypeDisplay (VARBINARY is 3 but
        /// Binary is 0), so an integer cast between the two enums would mismatch them; the switches
        /// in TypeDisplay map them case by case.
        /// </summary>
        public enum VariableType : int
        {
            VARCONTINUOUS = 0,//continuous
            VARDISCRETE = 1, //discrete
            VARINTEGER = 2, //integer
            VARBINARY = 3, //binary
            /// <summary>
            /// VARARRAY has no VariableTypeDisplay counterpart and no text in TypeAsText, and
            /// IsInteger throws for it.
            /// </summary>
            VARARRAY = 4   //array
        }
        protected VariableType m_Type;

        /// <summary>
        /// Type choices shown to the user, in alphabetical order; arrays are not offered.
        /// </summary>
        public enum VariableTypeDisplay : int
        {
            Binary = 0,
            Continuous = 1,
            Discrete = 2,
            Integer = 3
        }
        /// <summary>
        /// Cached display type; the TypeDisplay getter rewrites it from m_Type on every read, so it
        /// keeps its own value only while m_Type is VARARRAY.
        /// </summary>
        protected VariableTypeDisplay m_TypeDisplay;

        /// <summary>
        /// The setters never check the bounds against each other; CheckBounds is where lower,
        /// suggested and upper values are tested for order.
        /// </summary>
        protected double m_LowerBound;
        protected double m_UpperBound;
        protected double m_SuggestedValue;
        /// <summary>
        /// Gap between allowed discrete values; IsInteger and DiscreteStepSizeAsText read it, and
        /// the default constructor starts it at 0.
        /// </summary>
        protected double m_StepSize;
        protected bool m_Included;
 
        /// <summary>
        /// Validity flag set by callers; changing it does not mark the variable modified.
        /// </summary>
        protected bool m_Valid;
        /// <summary>
        /// Dirty flag, cleared by the default constructor and copied from the source by SetEqual.
        /// </summary>
        protected bool m_Modified;

        /// <summary>
        /// Optimizer objects are not serialized, and both constructors leave them null, so they
        /// have to be rebuilt after loading or copying.
        /// </summary>
        [NonSerializedAttribute()]
        protected COptQuestVariable m_OptQuestVar;   //detailed optimization information
        [NonSerializedAttribute()]
        protected COptQuestVariable m_TmpOptQuestVar;
        /// <summary>
        /// NodeLabel, IsArrayType, TypeAsString, AllowInclude and IsAllowInclude dereference this
        /// without a null check, while SortName returns empty text when it is null.
        /// </summary>
        protected SimulationVariable m_SimulationVar;
        /// <summary>
        /// Value the optimizer reports through OptVal; both constructors reset it to 0, so SetEqual
        /// does not carry it over.
        /// </summary>
        protected double m_OptQuestVal;

        public double OptVal
        {
            get { return m_OptQuestVal; }
            set { m_OptQuestVal = value; } 
        }

        /// <summary>
        /// Base name of the string resource table; it is virtual so a derived class can point every
        /// lookup at another table.
        /// </summary>
        protected virtual String MyStrings
        {
            get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.DecisionVariableStrings"; }
        }

        #endregion

        #region Properties
       
        /// <summary>
        /// Assigning the same ID again leaves Modified untouched.
        /// </summary>
        public System.Int64 VarID
        {
            get
            {
                return m_varID;
            }
            set
            {
                if (m_varID != value)
                {
                    m_varID = value;
                    m_Modified = true;
                }
            }
        }

        public string NodeLabel
        {
            get
            {
                return m_SimulationVar.NodeLabel;
            }
        }

        /// <summary>
        /// Wraps the name in square brackets, so the name Rate gives [Rate].
        /// </summary>
        public string BracketedName
        {
            get
            {
                return "[" + m_Name + "]";
            }
        }

        public string SortName
        {
            get
            {
              if (m_SimulationVar == null)
              {
                return "";
              }
              else
              {
                  return m_SimulationVar.SortName;
              }
            }
        }

        /// <summary>
        /// Description of the variable.
        /// </summary>
        public string Description
        {
            get
            {
                return m_Descr;
            }
            set
            {
                if (!m_Descr.Equals(value))
                {
                  m_Descr = value;
                  m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Set/Get the variable type.
        /// </summary>
        public DecisionVariable.VariableType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                if (m_Type != value)
                {
                    m_Type = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// On each read it derives the display type from m_Type and caches it; for VARARRAY no case
        /// matches, so the previously cached value is returned.
        /// </summary>
        public DecisionVariable.VariableTypeDisplay TypeDisplay
        {
            get
            {
                switch (m_Type)
                {
                    case VariableType.VARBINARY:
                        m_TypeDisplay = VariableTypeDisplay.Binary;
                        break;

                    case VariableType.VARCONTINUOUS:
                        m_TypeDisplay = VariableTypeDisplay.Continuous;
                        break;

                    case VariableType.VARDISCRETE:
                        m_TypeDisplay = VariableTypeDisplay.Discrete;
                        break;

                    case VariableType.VARINTEGER:
                        m_TypeDisplay = VariableTypeDisplay.Integer;
                        break;
                }

                return m_TypeDisplay;
            }
            set
            {
                // Compared through the getter, which refreshes the cached m_TypeDisplay from m_Type.
                if (TypeDisplay != value)
                {
                    m_TypeDisplay = value;
                    // Maps the choice back to the optimizer type; Modified is raised only when the
                    // new value differs from the one derived from m_Type.
                    switch (m_TypeDisplay)
                    {
                        case VariableTypeDisplay.Binary:
                            m_Type = VariableType.VARBINARY;
                            break;

                        case VariableTypeDisplay.Continuous:
                            m_Type = VariableType.VARCONTINUOUS;
                            break;

                        case VariableTypeDisplay.Discrete:
                            m_Type = VariableType.VARDISCRETE;
                            break;

                        case VariableTypeDisplay.Integer:
                            m_Type = VariableType.VARINTEGER;
                            break;
                    }
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Whole arrays report STR_ARRAY whatever m_Type is. SimulationVar must be non-null here.
        /// </summary>
        public string TypeAsString
        {
            // Builds a fresh ResourceManager on each read; apart from the array override, the text
            // follows the same mapping as TypeAsText.
            get
            {
                ResourceManager dataRM = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                if (SimulationVar.ArrayType == SimulationVariable.ArenaVarElementType.ARRAY)
                {
                    return dataRM.GetString("STR_ARRAY");
                }

                switch (m_Type)
                {
                    case VariableType.VARCONTINUOUS:
                        return dataRM.GetString("STR_CONTINUOUS");
                    case VariableType.VARDISCRETE:
                        return dataRM.GetString("STR_DISCRETE");
                    case VariableType.VARINTEGER:
                        return dataRM.GetString("STR_INTEGER");
                    case VariableType.VARBINARY:
                        return dataRM.GetString("STR_BINARY");
                }

                // Reached only for VARARRAY, which has no resource string of its own here.
                return "";
            }
            // Matches the value against the VariableTypeDisplay names such as Integer, not against
            // the localized texts the getter returns; an unmatched string leaves m_Type as it was.
            set
            {
                if (value == DecisionVariable.VariableTypeDisplay.Binary.ToString())
                {
                    m_Type = VariableType.VARBINARY;//binary   
                }
                if (value == DecisionVariable.VariableTypeDisplay.Continuous.ToString())
                {
                    m_Type = VariableType.VARCONTINUOUS;//continuous                   
                }
                if (value == DecisionVariable.VariableTypeDisplay.Discrete.ToString())
                {
                    m_Type = VariableType.VARDISCRETE;//discrete                    
                }
                if (value == DecisionVariable.VariableTypeDisplay.Integer.ToString())
                {
                    m_Type = VariableType.VARINTEGER;//integer                    
                }

                // Raised even when no name matched or the type did not change.
                m_Modified = true;
            }
        }

        /// <summary>
        /// Same text as TypeAsString but ignores the array element type, so it needs no
        /// SimulationVar; CheckBounds compares against it.
        /// </summary>
        public string TypeAsText
        {
            get
            {
                ResourceManager dataRM = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

                switch (m_Type)
                {
                    case VariableType.VARCONTINUOUS:
                        return dataRM.GetString("STR_CONTINUOUS");
                    case VariableType.VARDISCRETE:
                        return dataRM.GetString("STR_DISCRETE");
                    case VariableType.VARINTEGER:
                        return dataRM.GetString("STR_INTEGER");
                    case VariableType.VARBINARY:
                        return dataRM.GetString("STR_BINARY");
                }

                return "";
            }
        }

        /// <summary>
        /// Returns boolean of whether type is an int or not
        /// </summary>
        public bool IsInteger
        {
            get
            {
                switch (m_Type)
                {
                    case VariableType.VARCONTINUOUS:
                        return false;
                    // Discrete counts as integral only when both the lower bound and the step are
                    // whole, so every value lower + k·step is whole. With lower 2 and step 0.5,
                    // IEEERemainder gives 0.5 and the result is false. The upper bound is not
                    // tested.
                    case VariableType.VARDISCRETE:
                        //if any of these are non-integral, it can't be a disctere value
                        if (Math.IEEERemainder(m_LowerBound, 1) != 0)
                        {
                            return false;
                        }
                        if (Math.IEEERemainder(m_StepSize, 1) != 0)
                        {
                            return false;
                        }
                        return true;

                    case VariableType.VARINTEGER:
                        return true;

                    case VariableType.VARBINARY:
                        return true;

                    // Reached for VARARRAY, so every reader of IsInteger throws for array
                    // variables.
                    default:
                        throw new NotSupportedException("VariableType not supported");
                }
            }
        }

        /// <summary>
        /// Lower bound of this design variable.
        /// </summary>
        public double LowerBound
        {
            get
            {
                return m_LowerBound;
            }
            set
            {
                if (m_LowerBound != value)
                {
                    m_LowerBound = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Returns the upper bound for this variable.
        /// </summary>
        public double UpperBound
        {
            get
            {
                return m_UpperBound;
            }
            set
            {
                if (m_UpperBound != value)
                {
                    m_UpperBound = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Returns the suggest value for the variable.
        /// </summary>
        public double SuggestedValue
        {
            get
            {
                return m_SuggestedValue;
            }
            set
            {
                if (m_SuggestedValue != value)
                {
                    m_SuggestedValue = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Returns the Step size for discrete design variable only.
        /// </summary>
        public double DiscreteStepSize
        {
            get
            {
                return m_StepSize;
            }
            set
            {
                if (m_StepSize != value)
                {
                    m_StepSize = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// Formats the step for display, choosing DISPLAY_INTEGER when IsInteger holds: a discrete
        /// step of 5 above lower bound 0 shows as an integer, while a step of 0.25 shows as a
        /// double.
        /// </summary>
        public string DiscreteStepSizeAsText
        {
            get
            {
                ResourceManager dataRM = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);
                OQDouble dblNumber = null;
                OQDouble.DisplayType type = OQDouble.DisplayType.DISPLAY_INTEGER;

                // IsInteger runs before the switch, so a VARARRAY variable throws here instead of
                // reaching the empty result below.
                if (IsInteger)
                {
                    type = OQDouble.DisplayType.DISPLAY_INTEGER;
                }
                else
                {
                    type = OQDouble.DisplayType.DISPLAY_DOUBLE;
                }

                // Continuous and binary variables have no step, so they show the localized
                // not-applicable text.
                switch (m_Type)
                {
                    case VariableType.VARCONTINUOUS:
                        return dataRM.GetString("STR_NOTAPPLICABLE");
                    case VariableType.VARDISCRETE:
                        dblNumber = new OQDouble(m_StepSize, type);
                        return dblNumber.ToString();
                    case VariableType.VARINTEGER:
                        dblNumber = new OQDouble(m_StepSize, type);
                        return dblNumber.ToString();
                    case VariableType.VARBINARY:
                        return dataRM.GetString("STR_NOTAPPLICABLE");
                }

                return "";
            }
        }

        /// <summary>
        /// Return the flag which determines if this DesignVariable is included in the optimization.
        /// </summary>
        public bool Included
        {
            get
            {
                return m_Included;
            }
            set
            {
                if (m_Included != value)
                {
                    m_Included = value;
                    m_Modified = true;
                }
            }
        }

        public bool Valid
        {
            get
            {
                return m_Valid;
            }
            set
            {
                m_Valid = value;
            }
        }

        /// <summary>
        /// Read from SimulationVar, which must be set; IsAllowInclude returns the same value.
        /// </summary>
        public bool AllowInclude
        {
            get
            {
                return SimulationVar.AllowInclude;
            }
        }

        [XmlIgnore]
        public bool Modified
        {
            get
            {
                return m_Modified;
            }
            set
            {
                m_Modified = value;
            }
        }

        /// <summary>
        /// Excluded from XML here and from binary serialization on the field, so it is never
        /// persisted.
        /// </summary>
        [XmlIgnore]
        public COptQuestVariable OptQuestVar
        {
            get
            {
                return m_OptQuestVar;
            }
            set
            {
                m_OptQuestVar = value;
            }
        }

        public SimulationVariable SimulationVar
        {
            get
            {
                return m_SimulationVar;
            }
            set
            {
                m_SimulationVar = value;
            }
        }

        /// <summary>
        /// Passes reads and writes of the element type straight through to SimulationVar, which
        /// must be non-null.
        /// </summary>
        public SimulationVariable.ArenaVarElementType IsArrayType
        {
            get
            {
                return m_SimulationVar.ArrayType;
            }

            set
            {
                m_SimulationVar.ArrayType = value;
            }
        }

        public bool IsAllowInclude
        {
            get
            {
                return SimulationVar.AllowInclude;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts as an included, valid, unmodified continuous variable from 0 to 100, with no
        /// linked simulation or optimizer variable.
        /// </summary>
        public DecisionVariable()
        {
            ResourceManager dataRM = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            // Ticks of the current local time give distinct IDs to variables created at different
            // instants; ID turns the value into the store key.
            m_varID = DateTime.Now.Ticks;

            m_Name = dataRM.GetString("STR_DEFAULTNAME");
            m_Descr = "";
            m_Type = VariableType.VARCONTINUOUS;
            m_LowerBound = 0;
            m_UpperBound = 100;
            m_SuggestedValue = 0;
            m_StepSize = 0;
            m_Included = true;
            m_Valid = true;

            m_Modified = false;
            
            m_OptQuestVar = null;
            m_TmpOptQuestVar = null;
            m_SimulationVar = null;
            m_OptQuestVal = 0;
        }

        /// <summary>
        /// Runs none of the default setup, so every field comes from SetEqual.
        /// </summary>
        public DecisionVariable(DecisionVariable original)
        {            
            SetEqual(original);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the editable state field by field, including VarID and Modified, so the copy
        /// shares the original's ID. Optimizer objects and OptVal are reset rather than shared, and
        /// the simulation link becomes a new SimulationVariable built from the original's.
        /// </summary>
        public void SetEqual(DecisionVariable original)
        {
            m_varID = original.VarID;
            m_Name = original.Name;
            m_Descr = original.Description;
            m_Type = original.Type;
            m_LowerBound = original.LowerBound;
            m_UpperBound = original.UpperBound;
            m_SuggestedValue = original.SuggestedValue;
            m_StepSize = original.DiscreteStepSize;
            m_Included = original.Included;
            m_Modified = original.Modified;
            m_Valid = original.Valid;

            m_OptQuestVar = null;
            m_TmpOptQuestVar = null;

            m_SimulationVar = new SimulationVariable(original.SimulationVar);
            m_OptQuestVal = 0;
        }

        /// <summary>
        /// Checks the candidate values passed in, not the stored ones; only the discrete test
        /// depends on this variable's current type. Returns false when lbound exceeds ubound or
        /// sVal lies outside them.
        /// </summary>
        public bool CheckBounds(double lbound, double sVal, double ubound, double discstep)
        {
            ResourceManager dataRM = new ResourceManager(MyStrings, CServiceManager.Instance.ApplicationResourceAssembly);

            if (lbound > ubound)
            {
                return false;
            } else
            {
                if( sVal < lbound || sVal > ubound)
                {
                    return false;
                }
            }

            // Compares localized texts, so the step test applies when m_Type is VARDISCRETE.
            if ( TypeAsText == dataRM.GetString("STR_DISCRETE") )
            {
                // The offset from the lower bound must be a whole number of steps. For example,
                // lower 0, step 5 and value 15 pass, while value 12 fails. A remainder just below
                // the step is floating-point residue too (3.3 % 1.1 = 1.0999999999999996).
                OQDouble dblNumber = new OQDouble( (sVal - lbound) % discstep);

                if (dblNumber.EQ(0) || dblNumber.EQ(discstep))
                {
                    return true;
                } else
                {
                    // For steps below 1 the remainder is taken again on values scaled by 1000.
                    // With lower 0, step 0.25 and value 0.7, the first remainder is about 0.2 and
                    // the scaled one is 700 % 250 = 200, so the result is false.
                    if (discstep < 1)
                    {
                        dblNumber = new OQDouble( (sVal * 1000 - lbound * 1000) % (discstep * 1000));
                        if (dblNumber.EQ(0))
                        {
                            return true;
                        }
                    }
                    
                    return false;
                }
            }
            
            // Non-discrete types need only the ordering checks above.
            return true;
        }
 

        /// <summary>
        /// Store key built from the prefix and VarID: VarID 42 gives OPT_DV_42.
        /// </summary>
        public string ID
        {
            get { return String.Format("{0}_{1}", ID_PREFIX, VarID); }
        }
   
        #endregion

        #region IMember

        /// <summary>
        /// Part of IMember; assigning a different name raises Modified, while assigning the same
        /// name does not.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (!m_Name.Equals(value))
                {

                    m_Name = value;
                    m_Modified = true;
                }
            }
        }

        #endregion
        #region IObject

        /// <summary>
        ///  Not supported by this implementation.
        /// </summary>
        public Object Owner
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        ///  Not supported by this implementation.
        /// </summary>
        public Object Root
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        ///  Not supported by this implementation.
        /// </summary>
        public bool IsUsed
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        ///  Not supported by this implementation.
        /// </summary>
        public string[] IsUsedBy
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this implementation.
        /// </summary>
        public void Remove()
        {
            throw new NotSupportedException();
        }
        #endregion

    }
}
