namespace ELDENIA.Arena.UI.Visualization
{
	using System;
	using System.Xml.Serialization;
	using com.opttek.optquest;


	/// <summary>
	/// A wrapper for COptQuestUserControlledVariable object
	/// XML compliance
	/// </summary>
    [Serializable]
    public class OutputVariable : ELDENIA.DataStore.Engine.IMember
	{
        /// <summary>
        /// IDs take the form OPT_OV_1, OPT_OV_2 and so on from a shared static counter.
        /// </summary>
        const string ID_PREFIX = "OPT_OV";

        /// <summary>
        /// BracketedName, NodeLabel and AllowInclude read through SimulationOutput, which is null
        /// after the default constructor until it is set.
        /// </summary>
        public string BracketedName
        {
            get
            {
                return m_SimulationOutput.BracketedName;
            }
        }
        
        public string NodeLabel
        {
            get
            {
                return m_SimulationOutput.NodeLabel;
            }
        }

		// Properties
		public string Description 
		{
			get { return m_Descr; } 
			// Equals is called on the current text; the constructors start it as an empty string.
			set { if(m_Descr.Equals(value) == false) {m_Descr = value; m_Modified = true;} }
		}
		public bool Included 
		{
			get { return m_Included; }
			set { if(m_Included != value) {m_Included = value; m_Modified = true;} }
		}
        
        public bool AllowInclude
        {
            get { return SimulationOutput.AllowInclude; }
        }

        [XmlIgnore]
		public bool Modified 
		{
			get { return m_Modified; }
			set { m_Modified = value; }
		}

		[XmlIgnore]
		public COptQuestUserControlledVariable OptQuestVar 
		{
			get { return m_OptQuestVar; }
			set { m_OptQuestVar = value; }
		}

        public SimulationOutput SimulationOutput
        {
            get { return m_SimulationOutput; }
            set { m_SimulationOutput = value; }
        }

		// Member variables
		protected string m_Name;
		protected string m_Descr;
		protected bool m_Included;
		protected bool m_Modified;
		protected COptQuestUserControlledVariable m_OptQuestVar;
		protected COptQuestUserControlledVariable m_TmpOptQuestVar;
        protected SimulationOutput m_SimulationOutput;

		public OutputVariable()
		{
            m_Name = "";
			m_Descr = "";
			m_Included = true;
			m_Modified = false;
			m_OptQuestVar = null;
			m_TmpOptQuestVar = null;
            m_SimulationOutput = null;

            // The counter is static and not locked, so IDs are unique only within a process and
            // when instances are created on one thread.
            m_ID = String.Format("{0}_{1}", ID_PREFIX, _index++);
		}

		/// <summary>
		/// The copy keeps name, description and flags, copies the simulation output, leaves the
		/// OptQuest objects unset and takes a new ID.
		/// </summary>
		public OutputVariable(OutputVariable original)
		{
			m_Name = original.Name;
			m_Descr = original.Description;
			m_Included = original.Included;
			m_Modified = original.Modified;
			m_OptQuestVar = null;
			m_TmpOptQuestVar = null;
            m_SimulationOutput = new SimulationOutput(original.SimulationOutput);

            m_ID = String.Format("{0}_{1}", ID_PREFIX, _index++);
		}

        protected static int _index = 1;

        /// <summary>
        /// IMember Implementation
        /// </summary>
        protected string m_ID;

        /// <summary>
        /// The unique ID member variable ID
        /// </summary>
        public string ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Get/Set the member variable name
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name.Equals(value) == false)
                {
                    m_Name = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// The owner (appropriate type) of the member variable
        /// </summary>
        public object Owner
        {
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// The root of the member variable
        /// </summary>
        public object Root
        {
            get { throw new NotSupportedException(); }
        }
    
        /// <summary>
        /// Is the member variable used by something
        /// </summary>
        public bool IsUsed
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// A list of nodes, using this member variable
        /// </summary>
        public string[] IsUsedBy
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Removes the member variable from the model.
        /// </summary>
        public void Remove()
        {
            throw new NotSupportedException();
        }

	}
}
