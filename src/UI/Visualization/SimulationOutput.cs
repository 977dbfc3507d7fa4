/*
 * Holds the name, category, data type, statistic kind and array shape of one output variable, and
 * builds the text forms shown for it. DisplayName, BracketedName, NodeLabel and SortName are
 * computed on each read from the private fields. They use SimulationVariable.NumLeadingZeros to
 * zero-pad element indices to the width of the dimension's upper limit. ResponseTypeAsText loads a
 * localized label for the statistic kind through a ResourceManager. Equals compares field by field
 * to decide on replacing. Match is a looser name-and-type test used to pair variables across
 * sources.
 */
using System;
using System.Linq;
using System.Text;
using System.Resources;
using System.Windows.Forms;

using System.ComponentModel;


namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Simulation outputs holds the name, type and variable dimension
    /// information of a single Arena output variable
    /// </summary>
    public class SimulationOutput
    {
        //string resources as members
        private string _responseName;         //data variable - member for namestring
        private string _category;             //data category - member for namestring
        private string _dataType;             //data type - member for namestring
        private SimulationOutputType _responseType;         //data type
        private ArenaOutElementType _ArrayType;              //element type = start, element, end
        private string _processID;            //globally unique item ID (string)

        /// <summary>
        /// -1 marks "not yet assigned"; the default constructor resets it to the same value.
        /// </summary>
        private int _symbolNumber = -1;            //1-based index into the symbol table
        /// <summary>
        /// The name builders test only for the value 1, so 0 or any other value takes their
        /// two-dimensional branch.
        /// </summary>
        private int _numDimensions = 0;                            //number of array dimensions 0, 1 or 2

        /// <summary>
        /// The four limits stay -1 until set; the upper limits also set the zero-padding width for
        /// element indices.
        /// </summary>
        private int _dim1LowerLimit = -1;      //First Dim size (1=not an array)
        private int _dim1UpperLimit = -1;      //First Dim size (1=not an array)
        private int _dim2LowerLimit = -1;      //Second Dim size (1 = one dim array)
        private int _dim2UpperLimit = -1;      //Second Dim size (1 = one dim array)

        /// <summary>
        /// These element indices are used in names and matching only when the element type is
        /// ARRAYELEMENT.
        /// </summary>
        private int _dim1 = -1;                           //Dim1 index
        private int _dim2 = -1;                           //Dim2 Index

        /// <summary>
        /// These two are only stored, copied and compared in this class.
        /// </summary>
        private int _StartIndex = -1;              //n/a
        private int _EndIndex = -1;                //n/a

        #region ENUM
        /// <summary>
        /// ResponseTypeAsText maps each member to a resource key of the form STR_&lt;member&gt;.
        /// </summary>
        public enum SimulationOutputType
        {
            TALLY,
            OUTPUT,
            CSTAT,
            DSTAT,
            COUNTER,
            VARIABLE,
            UNKNOWN
        };
        /// <summary>
        /// The element type drives the DisplayName format, AllowInclude and the index check in
        /// Match.
        /// </summary>
        public enum ArenaOutElementType
        {
            ARRAY,
            ARRAYELEMENT,
            SINGLEELEMENT,
            UNKNOWN
        };

        #endregion

        //Resource BaseFile
        //Named resource = /Modules/Visualization/OptQuest/SimulationOutputStrings.resources
        protected virtual String MyStrings
        {
            // This is the base name handed to ResourceManager in ResponseTypeAsText; being
            // virtual, a subclass can point it at another resource set.
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.SimulationOutputStrings";
            }
        }

        #region Properties


        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string ResponseName
        {
            get { return _responseName; }
            set { _responseName = value; }
        }

        /// <summary>
        /// Returns false only for a whole-array declaration; elements, single values and UNKNOWN
        /// may be included.
        /// </summary>
        public bool AllowInclude
        {
            get
            {
                return (ArrayType == ArenaOutElementType.ARRAY) ? false : true;
            }
        }

        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
        /// <summary>
        /// Globally unique item id (string)
        /// </summary>
        public string ProcessID
        {
            get { return _processID; }
            set { _processID = value; }
        }

        /// <summary>
        /// unique name of the output variable (with array index if exists)
        /// </summary>
        public string DisplayName
        {
            // The string is rebuilt on every read. For ARRAYELEMENT with name "Q", one dimension,
            // Dim1 7 and Dim1UpperLimit 12, NumLeadingZeros gives 2 - 1 = 1, so the result is
            // "Q[07]". The padding keeps element names the same width so they order correctly as
            // text.
            get
            {
                int leadingZeros = 0;
                int i = 0;
                string dimIndex = null;

                //Construct the Main Label for DataBases Fields and Symbols
                dimIndex = _responseName;

                // individual array element
                if (_ArrayType == ArenaOutElementType.ARRAYELEMENT)
                {
                    //1. Determine number of leading zeros
                    leadingZeros = SimulationVariable.NumLeadingZeros(_dim1, _dim1UpperLimit);
                    dimIndex += "[";
                    // This runs leadingZeros times. When the index already has as many digits as
                    // the limit, or more, the count is zero or negative and nothing is added.
                    for (i = 0; i <= leadingZeros - 1; i++)
                    {
                        dimIndex += "0";
                    }
                    dimIndex += _dim1.ToString();           //first array element

                    //1-D arrays
                    if (_numDimensions == 1)
                    {
                        dimIndex += "]";
                    }
                    else
                    {
                        //2-D arrays
                        dimIndex += ",";
                        // The second index is padded against its own upper limit. For example,
                        // Dim1 3 with limit 10 and Dim2 5 with limit 5 give "Q[03,5]".
                        leadingZeros = SimulationVariable.NumLeadingZeros(_dim2, _dim2UpperLimit);
                        for (i = 0; i <= leadingZeros - 1; i++)
                        {
                            dimIndex += "0";
                        }
                        dimIndex += _dim2.ToString() + "]";
                    }
                }

                    // Declaration
                else if (_ArrayType == ArenaOutElementType.ARRAY)
                {
                    if (_numDimensions == 1)
                    {
                        // A declaration shows the bounds instead of an index: lower 1 and upper 12
                        // give "Q[1..12]". Here the name is trimmed of surrounding spaces, which
                        // the element branch does not do.
                        dimIndex = Microsoft.VisualBasic.Strings.Trim(_responseName) + "[" + _dim1LowerLimit.ToString()
                                    + ".." + _dim1UpperLimit.ToString()
                                    + "]";
                    }
                    else
                    {
                        // For two dimensions the result looks like "Q[1..3,1..4]".
                        dimIndex = Microsoft.VisualBasic.Strings.Trim(_responseName) + "[" + _dim1LowerLimit.ToString()
                                    + ".." + _dim1UpperLimit.ToString()
                                    + "," + _dim2LowerLimit.ToString()
                                    + ".." + _dim2UpperLimit.ToString()
                                    + "]";
                    }
                }
                // For SINGLEELEMENT and UNKNOWN, the response name is returned unchanged.
                return dimIndex;
            }
        } // end display name

        /// <summary>
        /// Display name surrounded by [ ]
        /// </summary>
        public string BracketedName
        {
            get
            {
                // The display name may already contain brackets, so element "Q[07]" becomes
                // "[Q[07]]".
                return "[" + DisplayName + "]";
            }
        }

        /// <summary>
        /// Name + Type used for column label in spreadsheet
        /// </summary>
        public string NodeLabel
        {
            // Each read goes through ResponseTypeAsText and so builds a new ResourceManager.
            get { return DisplayName + " (" + ResponseTypeAsText + ")"; }
        }

        /// <summary>
        /// The result starts with the category and a space, so sorting groups variables by category
        /// first. For example, category "Tally", name "Q", Dim1 7 and upper limit 12 give "Tally
        /// Q[07]". There is no declaration branch here, so a whole array sorts under its bare name.
        /// </summary>
        public string SortName  // used to order the varlist
        {
            get
            {
                int leadingZeros = 0;
                int i = 0;
                string sortOrder = null;

                //Construct the Main Label for DataBases Fields and Symbols
                sortOrder = _category + " " + _responseName; ;

                // individual array element
                if (_ArrayType == ArenaOutElementType.ARRAYELEMENT)
                {
                    //1. Determine number of leading zeros
                    leadingZeros = SimulationVariable.NumLeadingZeros(_dim1, _dim1UpperLimit);
                    // The zero-padding rules match DisplayName, so elements of the same array sort
                    // in numeric index order.
                    sortOrder += "[";
                    for (i = 0; i <= leadingZeros - 1; i++)
                    {
                        sortOrder = sortOrder + "0";
                    }

                    //1-D arrays
                    if (_numDimensions == 1)
                    {
                        sortOrder += _dim1.ToString() + "]"; //first Array element	  
                    }
                    else
                    {
                        //2-D arrays
                        sortOrder += _dim1.ToString() + ",";
                        // As in DisplayName, the second index is padded independently of the
                        // first.
                        leadingZeros = SimulationVariable.NumLeadingZeros(_dim2, _dim2UpperLimit);
                        for (i = 0; i <= leadingZeros - 1; i++)
                        {
                            sortOrder += "0";
                        }
                        sortOrder += _dim2.ToString() + "]"; //second Array element
                    }
                }
                return sortOrder;
            }

        } // end SortName

        public int SymbolNumber
        {
            get { return _symbolNumber; }
            set { _symbolNumber = value; }
        }

        public SimulationOutputType ResponseType
        {
            get { return _responseType; }
            set { _responseType = value; }
        }

        public string ResponseTypeAsText
        {
            get
            {
                ResourceManager resources = null;
                // A new manager is created on every call. It reads from the application resource
                // assembly supplied by the service manager singleton. GetString returns null for a
                // key the resource set lacks.
                resources = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
                switch (_responseType)
                {
                    case SimulationOutputType.COUNTER:
                        return resources.GetString("STR_COUNTER");
                    case SimulationOutputType.CSTAT:
                        return resources.GetString("STR_CSTAT");
                    case SimulationOutputType.DSTAT:
                        return resources.GetString("STR_DSTAT");
                    case SimulationOutputType.OUTPUT:
                        return resources.GetString("STR_OUTPUT");
                    case SimulationOutputType.TALLY:
                        return resources.GetString("STR_TALLY");
                    case SimulationOutputType.VARIABLE:
                        return resources.GetString("STR_VARIABLE");
                    case SimulationOutputType.UNKNOWN:
                        return resources.GetString("STR_UNKNOWN");
                }
                // This is reached only by a value outside the declared enum members, such as an
                // integer cast, and yields an empty string.
                return "";
            }
        }


        /// <summary>
        /// determines how an output is printed
        /// </summary>
        public ArenaOutElementType ArrayType
        {
            get { return _ArrayType; }
            set { _ArrayType = value; }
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
            get { return _StartIndex; }
            set { _StartIndex = value; }
        }

        public int EndIndex
        {
            get { return _EndIndex; }
            set { _EndIndex = value; }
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
        public SimulationOutput()
        {
            //string resources as members
            _responseName = "";         //response variable
            _category = "";             //category variable
            _dataType = "";             //type variable
            _symbolNumber = -1;        //root symbol number
            _responseType = SimulationOutputType.UNKNOWN;         //response variable type
            _ArrayType = ArenaOutElementType.UNKNOWN;

            _numDimensions = 0;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = -1;
            _dim1UpperLimit = -1;
            _dim2LowerLimit = -1;
            _dim2UpperLimit = -1;

            _dim1 = -1;
            _dim2 = -1;

            _StartIndex = -1;
            _EndIndex = -1;
        }


        /// <summary>
        ///Copy Constructor
        /// </summary>		
        public SimulationOutput(SimulationOutput original)
        {
            //string resources as members
            _responseName = original.ResponseName;
            // Each field is read through the source's properties. Passing null throws before any
            // field is set.
            _category = original.Category;
            _dataType = original.DataType;
            _symbolNumber = original.SymbolNumber;
            _responseType = original.ResponseType;
            _ArrayType = original.ArrayType;

            _numDimensions = original.NumDimensions;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = original.Dim1LowerLimit;
            _dim1UpperLimit = original.Dim1UpperLimit;
            _dim2LowerLimit = original.Dim2LowerLimit;
            _dim2UpperLimit = original.Dim2UpperLimit;

            _dim1 = original.Dim1;
            _dim2 = original.Dim2;

            _StartIndex = original.StartIndex;
            _EndIndex = original.EndIndex;
        }

        //use in Clone operations
        public void Copy(SimulationOutput source)
        {
            //string resources as members
            _responseName = source.ResponseName;
            // Overwrites this instance in place, so every holder of a reference to it sees the new
            // values.
            _category = source.Category;
            _dataType = source.DataType;
            _symbolNumber = source.SymbolNumber;
            _responseType = source.ResponseType;
            _ArrayType = source.ArrayType;

            _numDimensions = source.NumDimensions;      //number of dimensions array - Analysis dimension

            _dim1LowerLimit = source.Dim1LowerLimit;
            _dim1UpperLimit = source.Dim1UpperLimit;
            _dim2LowerLimit = source.Dim2LowerLimit;
            _dim2UpperLimit = source.Dim2UpperLimit;

            _dim1 = source.Dim1;
            _dim2 = source.Dim2;
            _StartIndex = source.StartIndex;
            _EndIndex = source.EndIndex;
        }

        //compares all members to check for replacing
        public bool Equals(SimulationOutput simVar)
        {
            // Fields are compared in order, and the first difference returns false.
            try
            {
                // The static String.Equals accepts null on either side. A null simVar fails at the
                // first property read, and the handler reports it and returns false. This is an
                // overload, not an override of Object.Equals, so collections that use the default
                // comparer still compare references.
                if (!String.Equals(_category, simVar.Category))
                    return false;
                if (!String.Equals(_responseName, simVar.ResponseName))
                    return false;
                if (!String.Equals(_dataType, simVar.DataType))
                    return false;
                if (_responseType != simVar.ResponseType)
                    return false;
                if (this._ArrayType != simVar.ArrayType)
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
                if (_StartIndex != simVar.StartIndex)
                    return false;
                if (_EndIndex != simVar.EndIndex)
                    return false;
            }
            catch (System.Exception ex)
            {
                OptQuestEx.ShowException(ex);
                return false;
            }
            return true;
        }

        //used for finding a variable match between opd and xml files
        public bool Match(SimulationOutput outvar)
        {            
            try
            {
                // Names are compared ignoring case, and the statistic kinds must be equal. This
                // object's own element type is not compared.
                if (string.Compare(ResponseName, outvar.ResponseName, true) == 0 
                    && ResponseType == outvar.ResponseType)
                {
                    // When the other variable is a single value or a whole declaration, a
                    // name-and-type match is enough and the indices are not checked.
                    if (outvar.ArrayType == ArenaOutElementType.SINGLEELEMENT ||
                        outvar.ArrayType == ArenaOutElementType.ARRAY)
                    {
                        return true;
                    }
                    // For an array element, both indices must agree. For example, 2 and -1 against
                    // 2 and -1 match, while a one-dimensional element never matches a
                    // two-dimensional one with the same first index.
                    if (outvar.Dim1 == Dim1 && outvar.Dim2 == Dim2)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // After the exception is shown, control falls through and the method returns
                // false.
                OptQuestEx.ShowException(ex);
            }

            return false;
        }



    } //end class SimulationOutput

}
