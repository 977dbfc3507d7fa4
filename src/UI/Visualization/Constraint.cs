/*
 * Holds one optimization constraint while it is edited and stored as XML, with an engine
 * constraint handle attached while a run uses it. Name, Description, Expression and Included mark
 * the object modified only on a real change; the validity, linearity and bounds flags are stored
 * without touching Modified. Both constructors take a sequential ID from a counter shared by all
 * instances, while SetEqual copies state and leaves the ID alone. Of the IMember members, only ID
 * and Name work; the others throw NotSupportedException.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System;
    using System.Resources;
    using System.Xml.Serialization;
    using com.opttek.optquest;
    using ELDENIA.DataStore.Engine;
    using ELDENIA.ADK.UI;


    /// <summary>
    /// Optimization constraint: its name, description, expression and flags. Name, Description,
    /// Expression and Included set Modified only when the value actually changes.
    /// </summary>
    [Serializable]
    public class Constraint : IMember
    {
        #region Fields

        private const string ID_PREFIX = "OPT_CN";
        /// <summary>
        /// Static, so every Constraint and subclass draws from one counter, which is never reset:
        /// the first instance gets OPT_CN_1, the next OPT_CN_2. ID has no setter, so XML
        /// serialization neither writes nor restores it, and an instance read back gets a fresh
        /// number from the default constructor.
        /// </summary>
        protected static int _index = 1;

        protected string m_Name;
        protected string m_Descr;
        protected string m_Expression;
        protected bool m_Included;
        protected bool m_ValidExpression;
        protected bool m_LinearExpression;
        protected bool m_VaryingBounds;
        protected bool m_Modified;
        protected bool m_New;
        protected string m_Type;
        protected string m_ID;
        /// <summary>
        /// NonSerialized keeps the handle out of binary serialization; XmlIgnore on the property
        /// keeps it out of XML.
        /// </summary>
        [NonSerialized]
        private COptQuestStringConstraint m_OptQuestConstraint;

        /// <summary>
        /// It is read in the base constructor, so an override runs before the subclass constructor
        /// body and must not depend on fields that body sets.
        /// </summary>
        protected virtual string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ConstraintStrings";
            }
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get { return m_Descr; }
            set
            {
                // Strings compare by value, so assigning equal text leaves Modified unchanged,
                // while assigning null over an empty string counts as a change.
                if (m_Descr != value)
                {
                    m_Descr = value;
                    m_Modified = true;
                }
            }
        }

        public string Expression
        {
            get { return m_Expression; }
            set
            {
                if (m_Expression != value)
                {
                    m_Expression = value;
                    m_Modified = true;
                }
            }
        }

        public bool Included
        {
            get { return m_Included; }
            set
            {
                if (m_Included != value)
                {
                    m_Included = value;
                    m_Modified = true;
                }
            }
        }

        public bool ValidExpression
        {
            get { return m_ValidExpression; }
            set { m_ValidExpression = value; }
        }

        public bool LinearExpression
        {
            get { return m_LinearExpression; }
            set { m_LinearExpression = value; }
        }

        public bool VaryingBounds
        {
            get { return m_VaryingBounds; }
            set { m_VaryingBounds = value; }
        }

        /// <summary>
        /// Derived from LinearExpression on every read; the setter only stores.
        /// </summary>
        public string Type
        {
            get
            {
                m_Type = LinearExpression ? "LINEAR" : "NONLINEAR";
                return m_Type;
            }
            set { m_Type = value; }
        }

        /// <summary>
        /// Modified is not stored in XML. While XmlSerializer fills Name, Description, Expression
        /// and Included through their setters, any value that differs from the constructor defaults
        /// sets Modified to true.
        /// </summary>
        [XmlIgnore]
        public bool Modified
        {
            get { return m_Modified; }
            set { m_Modified = value; }
        }

        [XmlIgnore]
        public bool NewConstraint
        {
            get { return m_New; }
            set { m_New = value; }
        }

        /// <summary>
        /// Engine handle of the constraint while it is defined in a run.
        /// </summary>
        [XmlIgnore]
        public COptQuestStringConstraint OptQuestConstraint
        {
            get { return m_OptQuestConstraint; }
            set { m_OptQuestConstraint = value; }
        }

        #endregion

        #region Constructors

        public Constraint()
        {
            ResourceManager rm = new ResourceManager(MyStrings,
                CServiceManager.Instance.ApplicationResourceAssembly);

            // ResourceManager.GetString returns null for a missing key, which becomes an empty
            // name here.
            m_Name = rm.GetString("STR_DEFAULTNAME") ?? "";
            m_Descr = "";
            m_Expression = "";
            // A new constraint starts included, valid, linear (so Type reads LINEAR) and
            // unmodified.
            m_Included = true;
            m_ValidExpression = true;
            m_LinearExpression = true;
            m_VaryingBounds = false;
            m_Modified = false;
            m_New = false;
            // Each new instance takes the next ID in the form "OPT_CN_<n>".
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }

        public Constraint(Constraint original)
        {
            // Copies every field except the ID, NewConstraint and the engine handle; the copy gets
            // an ID of its own.
            SetEqual(original);
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }

        #endregion

        #region Equals

        /// <summary>
        /// Writes the fields directly rather than through the setters, so Modified is taken over
        /// from original instead of being set by the copy. This instance keeps its own ID,
        /// NewConstraint flag and engine handle. A null original throws NullReferenceException.
        /// </summary>
        public void SetEqual(Constraint original)
        {
            m_Name = original.Name;
            m_Descr = original.Description;
            m_Expression = original.Expression;
            m_Included = original.Included;
            m_ValidExpression = original.ValidExpression;
            m_LinearExpression = original.LinearExpression;
            m_VaryingBounds = original.VaryingBounds;
            m_Modified = original.Modified;
        }

        #endregion

        #region IMember Members

        public string ID
        {
            get { return m_ID; }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                // Same rule as the other editable properties: only a different value marks the
                // constraint modified.
                if (m_Name != value)
                {
                    m_Name = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// These members exist only to satisfy IMember; code that handles constraints through
        /// IMember can use only ID and Name.
        /// </summary>
        public object Owner
        {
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
