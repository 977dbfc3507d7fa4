using System;
using System.Linq;
using System.Text;
using System.Resources;

using System.ComponentModel;


namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// SimulationVariable
    /// provides a way to represent analysis variables
    /// The Model Analyzer tool and XML interface is slightly different and
    /// would introduce to many code differences.  The differences are bridged into 
    /// this class.
    /// Objects of this class are used for various purposes in the analyzer
    /// 1) As Symbols are loaded from OPD files
    /// OPD>V1.1 Symbols are loaded from xml files
    /// 2) As variable trees are updated
    /// 3) As database columns (data arrays) are created
    /// </summary>
    /// 
    [Serializable]
    public class SimulationVariable
    {
        #region ENUM
        //type of variable - resource, or Var
        public enum SimulationVariableType
        {
            RESOURCE,
            VARIABLE,
            UNKNOWN
        };
        //ARRAY, ARRAYELEMENT, SINGLEELEMENT, UNKNOWN
        public enum ArenaVarElementType
        {
            ARRAY,
            ARRAYELEMENT,
            SINGLEELEMENT,
            UNKNOWN
        };

        #endregion

        //Resource BaseFile
        //Named resource = /Modules/Visualization/OptQuest/SimulationVariableStrings.resources
        protected virtual String MyStrings
        {
            // Base name that ControlTypeAsText passes to ResourceManager. It is virtual so a
            // subclass can point at another resource set.
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.SimulationVariableStrings";
            }
        }

        //string resources as members
        private string _controlName = "";         //control variable
        private string _category = "";             //category variable

        private int _symbolNumber = -1;       //root symbol number
        private SimulationVariableType _controlType = SimulationVariableType.UNKNOWN;         //control variable type
        private ArenaVarElementType _arrayType = ArenaVarElementType.UNKNOWN;              //element type =start, element, end
        /// <summary>
        /// CurrentValue is copied with the object but takes no part in Equals or Match.
        /// </summary>
        private double _currentValue = 0.0;       //numeric current value

        private int _numDimensions = 0;      //number of dimensions array - Analysis dimension

        private int _dim1LowerLimit = -1;      //First Dim size (1=not an array)
        private int _dim1UpperLimit = -1;      //First Dim size (1=not an array)
        private int _dim2LowerLimit = -1;      //Second Dim size (1 = one dim array)
        private int _dim2UpperLimit = -1;      //Second Dim size (1 = one dim array)

        private int _dim1 = -1;                           //Dim1 index
        private int _dim2 = -1;                           //Dim2 Index

        /// <summary>
        /// CalculateSymbolNumber treats this as the symbol number of the element whose indexes are
        /// both 1.
        /// </summary>
        private int _startIndex = -1;              //symbol @ dim1 = 0, dim2 = 0
        private int _endIndex = -1;                //last symbol in a 2-D array
        #region Properties

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        //Not dimensioned name only
        public string ControlName
        {
            get { return _controlName; }
            set { _controlName = value; }
        }
        //==============================================
        // Labels and string/id conversion
        //==============================================

        /// <summary>
        /// Type + DisplayName for Tree labels
        /// </summary>
        public string NodeLabel
        {
            get { return DisplayName + " (" + ControlTypeAsText + ")"; }
        }

        /// <summary>
        /// unique name of the output variable (with array index if exists)
        /// </summary>
        public string DisplayName
        {
            // Same rules as SimulationOutput.DisplayName. Dim1 5 with Dim1UpperLimit 100 gives
            // Name[005], and a 1-D declaration over 1 to 20 gives Name[1..20]. SINGLEELEMENT and
            // UNKNOWN return ControlName unchanged.
            get
            {
                int leadingZeros = 0;
                int i = 0;
                string dimIndex = null;

                //Construct the Main Label for DataBases Fields and Symbols
                dimIndex = _controlName;

                // individual array element
                if (_arrayType == ArenaVarElementType.ARRAYELEMENT)
                {
                    //1. Determine number of leading zeros
                    leadingZeros = NumLeadingZeros(_dim1, _dim1UpperLimit);
                    dimIndex += "[";
                    for (i = 0; i <= leadingZeros - 1; i++)
                    {
                        dimIndex += "0";
                    }
                    dimIndex += _dim1.ToString();           //first array element

                    //1-D arrays
                    if (_numDimensions == 1)
                    {
                        // Only NumDimensions equal to 1 closes the bracket here. Any other count,
                        // including the default 0, takes the 2-D form and appends Dim2.
                        dimIndex += "]";
                    }
                    else
                    {
                        //2-D arrays
                        dimIndex += ",";
                        leadingZeros = NumLeadingZeros(_dim2, _dim2UpperLimit);
                        for (i = 0; i <= leadingZeros - 1; i++)
                        {
                            dimIndex += "0";
                        }
                        dimIndex += _dim2.ToString() + "]";
                    }
                }

                    // Declaration
                else if (_arrayType == ArenaVarElementType.ARRAY)
                {
                    if (_numDimensions == 1)
                    {
                        // Trim applies only to this declaration form. The element form above keeps
                        // the name as stored.
                        dimIndex = Microsoft.VisualBasic.Strings.Trim(_controlName) + "[" + _dim1LowerLimit.ToString()
                                    + ".." + _dim1UpperLimit.ToString()
                                    + "]";
                    }
                    else
                    {
                        dimIndex = Microsoft.VisualBasic.Strings.Trim(_controlName) + "[" + _dim1LowerLimit.ToString()
                                    + ".." + _dim1UpperLimit.ToString()
                                    + "," + _dim2LowerLimit.ToString()
                                    + ".." + _dim2UpperLimit.ToString()
                                    + "]";
                    }
                }
                return dimIndex;
            }
        } // end display name

        public string SortName  // used to order the varlist
        {
            get
            {
                // Unlike SimulationOutput.SortName, there is no category prefix. Variables order
                // by DisplayName alone, and the zero padding keeps element indexes in numeric
                // order.
                return DisplayName;
            }
        } // end sortName

        /// <summary>
        /// note, do not confuse tables in template objects
        /// with simulation Arena Tables.  This one refers to
        /// Arena's simulation Table (which fill simulation tables)
        /// 1-based index into the symbol table
        /// </summary>
        public int SymbolNumber
        {
            get { return _symbolNumber; }
            set { _symbolNumber = value; }
        }

        /// <summary>
        /// Get the type of analyst tool
        /// RESOURCE
        /// VARIABLE
        /// UNKNOWN
        /// </summary>
        public SimulationVariableType ControlType
        {
            get { return _controlType; }
            set { _controlType = value; }
        }

        public string ControlTypeAsText
        {
            get
            {
                ResourceManager resources = null;
                // A new ResourceManager is built on every read. Every type other than RESOURCE and
                // VARIABLE, including values outside the enum, maps to STR_UNKNOWN.
                resources = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
                if (_controlType == SimulationVariableType.RESOURCE)
                {
                    return resources.GetString("STR_RESOURCE");
                }
                else if (_controlType == SimulationVariableType.VARIABLE)
                {
                    return resources.GetString("STR_VARIABLE");
                }
                else
                {
                    return resources.GetString("STR_UNKNOWN");
                }
            }
        }

        /// <summary>
        /// determines how an output is printed
        /// </summary>
        public ArenaVarElementType ArrayType
        {
            get { return _arrayType; }
            set { _arrayType = value; }
        }

        /// <summary>
        /// current value from the simulation
        /// Analysts don't use this
        /// </summary>
        public double CurrentValue
        {
            get { return _currentValue; }
            set { _currentValue = value; }
        }

        public bool AllowInclude
        {
            get
            {
                // False only for a whole-array declaration. Elements, single values and UNKNOWN
                // can all be included.
                return (ArrayType == ArenaVarElementType.ARRAY) ? false : true;
            }
        }
        /// <summary>
        /// the declared array dimension (1 or 2 dim)
        /// constructed from SymChars for the root symbol (if declared as an array)
        /// </summary>
        public int NumDimensions
        {
            get { return _numDimensions; }
            set { _numDimensions = value; }
        }

        public int StartIndex
        {
            get { return _startIndex; }
            set { _startIndex = value; }
        }

        public int EndIndex
        {
            get { return _endIndex; }
            set { _endIndex = value; }
        }


        public int Dim1LowerLimit
        {
            get { return _dim1LowerLimit; }
            set { _dim1LowerLimit = value; }
        }

        public int Dim1UpperLimit
        {
            get { return _dim1UpperLimit; }
            set { _dim1UpperLimit = value; }
        }


        public int Dim2LowerLimit
        {
            get { return _dim2LowerLimit; }
            set { _dim2LowerLimit = value; }
        }

        public int Dim2UpperLimit
        {
            get { return _dim2UpperLimit; }
            set { _dim2UpperLimit = value; }
        }

        public int Dim1
        {
            get { return _dim1; }
            set { _dim1 = value; }
        }


        public int Dim2
        {
            get { return _dim2; }
            set { _dim2 = value; }
        }

        #endregion

        /// <summary>
        /// Default Constructor 
        /// </summary>
        public SimulationVariable()
        {
            //string resources as members
            _controlName = "";         //control variable
            _category = "";             //category variable         

            // In the symbol number, limits, indexes and start and end, -1 marks a value not yet
            // set.
            _symbolNumber = -1;        //root symbol number
            _controlType = SimulationVariableType.UNKNOWN;         //control variable type
            _arrayType = ArenaVarElementType.UNKNOWN;

            _currentValue = 0.0;       //data value
            _numDimensions = 0;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = -1;
            _dim1UpperLimit = -1;
            _dim2LowerLimit = -1;
            _dim2UpperLimit = -1;

            _dim1 = -1;
            _dim2 = -1;

            _startIndex = -1;
            _endIndex = -1;
        }

        /// <summary>
        ///Copy Constructor
        /// </summary>
        /// <param name="original">The variable to copy</param>			
        public SimulationVariable(SimulationVariable original)
        {
            //string resources as members
            _controlName = original.ControlName;
            // Field-by-field copy. Every field is a string, number or enum, so original and copy
            // share no mutable state.
            _category = original.Category;
            _symbolNumber = original.SymbolNumber;
            _controlType = original.ControlType;
            _arrayType = original.ArrayType;
            _currentValue = original.CurrentValue;

            _numDimensions = original.NumDimensions;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = original.Dim1LowerLimit;
            _dim1UpperLimit = original.Dim1UpperLimit;
            _dim2LowerLimit = original.Dim2LowerLimit;
            _dim2UpperLimit = original.Dim2UpperLimit;

            _dim1 = original.Dim1;
            _dim2 = original.Dim2;

            _startIndex = original.StartIndex;
            _endIndex = original.EndIndex;
        }

        // This method is used in newer clone operations
        public void Copy(SimulationVariable source)
        {
            //string resources as members
            _controlName = source.ControlName;
            // Same assignments as the copy constructor. Keep the two lists in step when a field is
            // added.
            _category = source.Category;
            _symbolNumber = source.SymbolNumber;
            _controlType = source.ControlType;
            _arrayType = source.ArrayType;
            _currentValue = source.CurrentValue;

            _numDimensions = source.NumDimensions;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = source.Dim1LowerLimit;
            _dim1UpperLimit = source.Dim1UpperLimit;
            _dim2LowerLimit = source.Dim2LowerLimit;
            _dim2UpperLimit = source.Dim2UpperLimit;

            _dim1 = source.Dim1;
            _dim2 = source.Dim2;

            _startIndex = source.StartIndex;
            _endIndex = source.EndIndex;
        }
        /// <summary>
        /// Given a PVariable created from an xml file
        /// Calculate the symbol number for a specific array element
        /// not the whole array or a single element
        /// </summary>
        public void CalculateSymbolNumber()
        {
            try
            {
                // Only an ARRAYELEMENT gets a new SymbolNumber. For every other kind the value
                // stays as it was set.
                if (ArrayType == ArenaVarElementType.ARRAYELEMENT)
                {
                    // Dim2 still at its unset -1 marks a 1-D element, and NumDimensions is not
                    // consulted. For example, StartIndex 40 with Dim1 3 gives 42.
                    if (Dim2 == -1)
                    {
                        //1-D array
                        //symbol number = first symnbol# for any element + index
                        SymbolNumber = _startIndex + _dim1 - 1;                    
                    }
                    else //2-D array

                    {//symbol number = first symnbol# for any element + ( (dim2-1)*numelementsdim1 + (dim1index -1)

                        // Column-major layout: Dim1 runs fastest and Dim1UpperLimit serves as the
                        // column length, so both ranges are taken to start at 1. For example,
                        // StartIndex 40, Dim1UpperLimit 5, Dim1 2 and Dim2 3 give 40 + 5*2 + 1 =
                        // 51.
                        SymbolNumber = _startIndex+ _dim1UpperLimit * (_dim2 - 1) + (_dim1 - 1);

                    }
                }

            }
            catch (System.Exception ex)
            {
                ADK.UI.CReports.ReportError(ex);
            }

        }

        //compares all members to check for replacing
        public bool Equals(SimulationVariable simVar)
        {
            try
            {
                // This is an overload, not an override of object.Equals, so it runs only when the
                // argument's static type is SimulationVariable. Strings compare ordinally and
                // case-sensitively. SymbolNumber is compared here, but CurrentValue is not.
                if (!String.Equals(_category, simVar.Category))
                    return false;
                if (!String.Equals(_controlName, simVar.ControlName))
                    return false;
                if (_symbolNumber != simVar.SymbolNumber)
                    return false;
                if (_controlType != simVar.ControlType)
                    return false;
                if (_arrayType != simVar.ArrayType)
                    return false;
                if (_numDimensions != simVar.NumDimensions)
                    return false;
                if (_dim1LowerLimit != simVar.Dim1LowerLimit)
                    return false;
                if (_dim1UpperLimit != simVar.Dim1UpperLimit)
                    return false;
                if (_dim2LowerLimit != simVar.Dim2LowerLimit)
                    return false;
                if (_dim2UpperLimit != simVar.Dim2UpperLimit)
                    return false;
                if (_dim1 != simVar.Dim1)
                    return false;
                if (_dim2 != simVar.Dim2)
                    return false;
                if (_startIndex != simVar.StartIndex)
                    return false;
                if (_endIndex != simVar.EndIndex)
                    return false;
            }
            catch (System.Exception ex)
            {
                OptQuestEx.ShowException(ex);
                return false;
            }
            return true;
        }

        //Used when sending x values to simulation to update variables
        public bool Match(SimulationVariable simVar)
        {
            try
            {
                // Names compare case-insensitively, and the control types and array kinds must
                // both agree. SINGLEELEMENT and ARRAY then match on that alone, while ARRAYELEMENT
                // also needs equal Dim1 and Dim2.
                if (string.Compare(ControlName, simVar.ControlName, true) == 0
                    && ControlType == simVar.ControlType
                    && simVar.ArrayType == ArrayType)
                {
                    if (simVar.ArrayType == ArenaVarElementType.SINGLEELEMENT ||
                        simVar.ArrayType == ArenaVarElementType.ARRAY)
                    {
                        return true;
                    }
                    if (simVar.Dim1 == Dim1 && simVar.Dim2 == Dim2)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                OptQuestEx.ShowException(ex);
            }

            return false;
        }

        /// <summary>
        /// Used to determine how many leading zeros are required for formatting
        /// </summary>
        /// <param name="value">The number to be added with leading zeros</param>
        /// <param name="maxValue">The greatest number expected to be used</param>
        /// <returns></returns>
        public static int NumLeadingZeros(int value, int maxValue)
        {
            string sValue = null;
            string sMaxValue = null;
            // The result is the difference in character counts, and a minus sign counts as a
            // character. For example, value 7 with maxValue 120 gives 2. Value 1000 with maxValue
            // 12 gives -2, which the callers' loops treat as no padding. Value -1 against an unset
            // limit of -1 gives 0.
            sValue = value.ToString();
            sMaxValue = maxValue.ToString();
            return sMaxValue.Length - sValue.Length;
        }
    }
}
