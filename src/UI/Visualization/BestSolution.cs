/*
 * Holds one ranked optimization result for display and selection: its simulation label, inclusion
 * flag, drag permission, objective and status text, the solution index as text, and lists of
 * decision variables, output variables and constraints. Each instance gets a generated ID from a
 * static counter. The copy constructor shares the source's lists rather than duplicating them.
 * Select and bInclude are two views of the same flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using ELDENIA.DataStore.Engine;

namespace ELDENIA.Arena.UI.Visualization
{
    [Serializable]
    public class BestSolution : IMember
    {
        #region Private Member Variables
        private const string ID_PREFIX = "OPT_BS";

        /// <summary>
        /// Static and shared by all instances, so IDs keep counting across every BestSolution
        /// created in the process.
        /// </summary>
        protected static int _index = 1;
        #endregion

        #region Best Solution Selection
        /// <summary>
        /// Grid-friendly form of the inclusion flag; Yes maps to true and No to false.
        /// </summary>
        public enum OptBestSolutionSelect
        {
            Yes = 0,
            No = 1,
        };
        #endregion

        #region Constructors

        public BestSolution()
        {
            m_strSimulation = "";
            m_bInclude = false;
            // New records may be dragged until bDargDrop is cleared.
            m_bDrop = true;
            m_strObjectValue = "";
            m_strStatus = "";
            m_strSolution = "";
            m_listDecVar = new List<DecisionVariable>();
            m_listOutVar = new List<OutputVariable>();
            m_listConst = new List<Constraint>();
            
            // With the counter at 1, the first record gets "OPT_BS_1" and the next one "OPT_BS_2".
            m_strID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }


        /// <summary>
        /// Copies the field values but gets a new ID; m_bDrop is not set by SetEqual, so the copy
        /// starts with bDargDrop false.
        /// </summary>
        public BestSolution(BestSolution original)
        {
            SetEqual(original);
            
            m_strID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }

        private void SetEqual(BestSolution original)
        {
            m_strSimulation = original.m_strSimulation;
            m_bInclude = original.m_bInclude;
            m_strObjectValue = original.m_strObjectValue;
            m_strStatus = original.m_strStatus;
            m_strSolution = original.m_strSolution;
            // The three lists are assigned by reference, so a copy and its source add to and see
            // the same list objects.
            m_listDecVar = original.m_listDecVar;
            m_listOutVar = original.m_listOutVar;
            m_listConst = original.m_listConst;
        }
        #endregion

        #region Properties

        [XmlIgnoreAttribute()]
        protected virtual string MyStrings{ get{ return "ELDENIA.Arena.UI.Visualization.BestSolutionStrings";} }

        [XmlIgnoreAttribute()]
        public string strSimulation
        {
            set{ m_strSimulation = value;}
            get{ return m_strSimulation;}
        }

        [XmlIgnoreAttribute()]
        public bool bInclude
        {
            set{ m_bInclude = value;}
            get{ return m_bInclude;}
        }

        [XmlIgnoreAttribute()]
        public bool bDargDrop
        {
            set{ m_bDrop = value;}
            get{ return m_bDrop;}
        }

        [XmlIgnoreAttribute()]
        public OptBestSolutionSelect Select
        {
            set 
            { 
                if(value.Equals(OptBestSolutionSelect.Yes))
                    m_bInclude = true;
                else
                    m_bInclude = false;
            }

            get
            {
                // Reading gives Yes exactly when m_bInclude is true.
                return m_bInclude ? OptBestSolutionSelect.Yes : OptBestSolutionSelect.No;
            }
        }

        [XmlIgnoreAttribute()]
        public string strObjectValue
        {
            set{ m_strObjectValue = value;}
            get{ return m_strObjectValue;}
        }

        [XmlIgnoreAttribute()]
        public string strStatus
        {
            set{ m_strStatus = value;}
            get{ return m_strStatus;}
        }

        [XmlIgnoreAttribute()]
        public string strSolution
        {
            set{ m_strSolution = value;}
            get{ return m_strSolution;}
        }

        protected void AddDecVar(DecisionVariable dv)
        {
            m_listDecVar.Add(dv);
        }

        protected void AddOutVar(OutputVariable ov)
        {
            m_listOutVar.Add(ov);
        }

        protected void AddConsVar(Constraint cv)
        {
            m_listConst.Add(cv);
        }

        #endregion


        #region IMember Members

        [XmlIgnoreAttribute()]
        public string ID
        {
            get { return m_strID; }
        }

        /// <summary>
        /// The getter builds the name from the simulation text, so "4" gives "Simulation 4". The
        /// setter stores m_strName and sets m_bModify only when the value differs, and the getter
        /// does not read m_strName.
        /// </summary>
        [XmlIgnoreAttribute()]
        public string Name
        {
            get 
            {
                return "Simulation " + strSimulation;
            }
            set
            {
                if (!string.Equals(m_strName, value))
                {
                    m_strName = value;
                    m_bModify = true;
                }
            }
        }
        /// <summary>
        /// The record reports no owner and no root, is never marked as used, and IsUsedBy gives
        /// null.
        /// </summary>
        public object Owner
        {
            get
            {
                return null;
            }
        }

        public object Root
        {
            get
            {
                return null;
            }
        }

        public bool IsUsed
        {
            get
            {
                return false;
            }
        }

        public string[] IsUsedBy
        {
            get
            {
                return null;
            }
        }

        public void Remove()
        {
        }

        #endregion

        protected string m_strSimulation;
        protected bool m_bInclude;
        protected string m_strObjectValue;
        protected string m_strStatus;

        protected string m_strSolution;

        protected bool m_bDrop;

        /// <summary>
        /// Public fields, read directly by the explorer node to export and apply decision variable
        /// values.
        /// </summary>
        public List<DecisionVariable>   m_listDecVar;
        public List<OutputVariable>     m_listOutVar;
        public List<Constraint>         m_listConst;

        private string m_strName;
        private string m_strID;
        private bool m_bModify;

    }

}
