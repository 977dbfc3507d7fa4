using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.Arena3D.Design;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Each instance carries one record of a single kind. The constructor that is used decides
    /// which list is filled.
    /// </summary>
    [Serializable]
    public class OptObject_Control : IControl
    {
        #region Declarations
        private int m_index;
        private String m_name;
        private string[] m_expressions;
        private string m_type;
        private string m_propertyBag;

        private List<Constraint> m_ConVars = new List<Constraint>();
        private List<Objective> m_ObjVars = new List<Objective>();
        private List<SuggestedSolution> m_SugVars = new List<SuggestedSolution>();
        private List<BestSolution> m_BestSols = new List<BestSolution>();

        #endregion
        #region Constructors
        public OptObject_Control()
        {
            
            // The lists are already empty from their initializers, so these calls change nothing.
            m_ConVars.Clear();
            m_ObjVars.Clear();
            m_SugVars.Clear();
        }

        public OptObject_Control(Constraint var)
        {
            m_ConVars.Clear();
            m_ConVars.Add(var);
        }

        public OptObject_Control(Objective var)
        {
            m_ObjVars.Clear();
            m_ObjVars.Add(var);
        }

        public OptObject_Control(SuggestedSolution var)
        {
            m_SugVars.Clear();
            m_SugVars.Add(var);
        }

        public OptObject_Control(BestSolution var)
        {
            m_BestSols.Clear();
            m_BestSols.Add(var);
        }
        #endregion

        #region Properties
        public Constraint AddConRecord
        {
            // This throws when no constraint has been set. Only AddSugRecord returns null when it
            // is empty.
            get { return m_ConVars[0]; }
            set
            {
                m_ConVars.Clear();
                m_ConVars.Add(value);
            }
        }

        public Objective AddObjRecord
        {
            get { return m_ObjVars[0]; }
            set
            {
                m_ObjVars.Clear();
                m_ObjVars.Add(value);
            }
        }

        public SuggestedSolution AddSugRecord
        {
            get {
                if (m_SugVars.Count >= 1)
                {
                    return m_SugVars[0];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Setting a record replaces the whole list, so it holds at most one item.
                m_SugVars.Clear();
                m_SugVars.Add(value);
            }
        }

        public BestSolution AddBestSolRecord
        {
            get { return m_BestSols[0]; }
            set
            {
                m_BestSols.Clear();
                m_BestSols.Add(value);
            }
        }

        /// <summary>
        /// Get/set the index of this control.
        /// </summary>
        public Int32 Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }

        /// <summary>
        /// Get/set the name of the control.
        /// </summary>
        public String Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Returns the labels that identifies each expression for the control. This
        /// is used by the Simulation to correctly fill in define nodes for the control.
        /// 
        /// For example. An Arena Resource Control might return an array of strings with
        /// the following three values in it:
        /// 
        /// "Capacity - Intrinsic" - match with the Quantity field of the Intrinsic resource
        /// "Usage Rule - Intrinsic" - match with the Policy field of the Intrinsic resource
        /// "Cost - Intrinsic" - match with the Cost field of the Intrinsic resource.
        /// 
        /// The implementation of this control could then choose how to write those define nodes.
        /// </summary>
        string[] IControl.Expressions
        {
            get
            {
                return m_expressions;
            }
            set
            {
                m_expressions = value;
            }
        }

        /// <summary>
        /// Get/set property bag for this control.
        /// </summary>
        public String PropertyBag
        {
            get { return m_propertyBag; }
            set { m_propertyBag = value; }
        }

        /// <summary>
        /// Get/set the type of this control.
        /// </summary>
        public String Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj is OptObject_Control)
            {
                OptObject_Control ctrl = (OptObject_Control)obj;

                // Equality ignores the expressions and records, and GetHashCode is based on the
                // reference, so equal controls can hash differently in dictionaries.
                return ((ctrl.m_index == m_index) &&
                        (ctrl.m_name == m_name) &&
                        (ctrl.m_propertyBag == m_propertyBag) &&
                        (ctrl.m_type == m_type));
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    #region Supporting classes

    public class OptQuestInfo
    {
        public int SymbolNumber { get; set; }

        public string Name { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string DataType { get; set; }
        public string ProcessID { get; set; }

        public double InitialValue {get; set;}

        /// <summary>
        /// StartIndex and EndIndex bound the element range of an array variable.
        /// </summary>
        public int StartIndex {get; set;} //start of matrix
        public int EndIndex {get; set;}  //end of matrix

        public int NumDimensions {get; set;}

        public int Dim1LowerLimit {get; set;}
        public int Dim1UpperLimit {get; set;}
        public int Dim2LowerLimit {get; set;}
        public int Dim2UpperLimit {get; set;}

        public OptQuestInfo()
        {
        }
    }

#endregion
}
