/*
 * Holds one objective: a name, a description, an expression, the direction of its goal, a linear
 * flag and an active flag, plus a generated ID. The setters of Name, Description, Expression,
 * Active, Goal and Maximize set Modified only when the value really changes, so callers can tell
 * whether an objective was edited. Goal and Linear are recomputed on each read from Maximize and
 * LinearExpression, and writing Goal writes Maximize. The default constructor reads a localized
 * default name through a ResourceManager. The copy constructor copies another objective with
 * SetEqual but draws its own ID, and every IMember member other than ID and Name throws
 * NotSupportedException.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    using System;
    using System.Resources;
    using System.Xml.Serialization;
    using ELDENIA.DataStore.Engine;
    using ELDENIA.ADK.UI;


    [Serializable]
    public class Objective : IMember
    {
        #region Enum Members
        public enum GoalType
        {
            Maximize,
            Minimize
        };
        public enum LinearType
        {
            Linear,
            NonLinear
        }
        #endregion

        #region Fields

        private const string ID_PREFIX = "OPT_OB";
        /// <summary>
        /// Counter shared by all instances. Each constructor takes the current number and
        /// increments it, giving IDs such as "OPT_OB_1" and then "OPT_OB_2".
        /// </summary>
        protected static int _index = 1;

        protected string m_Name;
        protected string m_Descr;
        protected string m_Expression;
        protected bool m_ValidExpression;
        protected bool m_LinearExpression;
        protected bool m_Maximize;
        protected GoalType m_Goal;
        protected bool m_Active;
        protected bool m_Modified;
        protected bool m_New;
        protected string m_Linear;
        protected string m_ID;

        /// <summary>
        /// Base name of the resource set that the default constructor loads. An override changes
        /// where the default name comes from.
        /// </summary>
        protected virtual string MyStrings
        {
            get
            {
                return "ELDENIA.Arena.UI.Localization.VisOptQuest.ObjectiveStrings";
            }
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get
            {
                return m_Descr;
            }
            set
            {
                // String Equals means assigning an identical description leaves Modified
                // untouched.
                if (!m_Descr.Equals(value))
                {
                    m_Descr = value;
                    m_Modified = true;
                }
            }
        }

        public string Expression
        {
            get
            {
                return m_Expression;
            }
            set
            {
                if (!m_Expression.Equals(value))
                {
                    m_Expression = value;
                    m_Modified = true;
                }
            }
        }

        public bool ValidExpression
        {
            get
            {
                return m_ValidExpression;
            }
            set
            {
                m_ValidExpression = value;
            }
        }

        /// <summary>
        /// The getter overwrites m_Linear from LinearExpression on every read, so it returns
        /// "LINEAR" or "NONLINEAR". The setter changes neither LinearExpression nor Modified.
        /// </summary>
        public string Linear
        {
            get
            {
                if (LinearExpression)
                {
                    m_Linear = "LINEAR";
                }
                else
                {
                    m_Linear = "NONLINEAR";
                }
                return m_Linear;
            }
            set
            {
                if (m_Linear != value)
                {
                    m_Linear = value;
                }
            }
        }

        public bool LinearExpression
        {
            get
            {
                return m_LinearExpression;
            }
            set
            {
                m_LinearExpression = value;
            }
        }

        public bool Active
        {
            get
            {
                return m_Active;
            }
            set
            {
                if (m_Active != value)
                {
                    m_Active = value;
                    m_Modified = true;
                }
            }
        }

        public GoalType Goal
        {
            get
            {
                // Map our maximize attribute into our goal
                if (Maximize)
                {
                    m_Goal = GoalType.Maximize;
                    return m_Goal;
                }
                else
                {
                    m_Goal = GoalType.Minimize;
                    return m_Goal;
                }
            }
            set
            {
                // The comparison is made against Goal, which refreshes the cached m_Goal from
                // Maximize before comparing.
                if (Goal != value)
                {
                    m_Goal = value;

                    // Maximize's setter also sets Modified. Example: with Maximize true, setting
                    // Goal to Minimize finds Goal is Maximize, stores Minimize and sets Maximize
                    // to false.
                    if (m_Goal == GoalType.Maximize)
                    {
                        Maximize = true;
                    }
                    else
                    {
                        Maximize = false;
                    }
                    m_Modified = true;
                }
            }
        }

        public bool Maximize
        {
            get
            {
                return m_Maximize;
            }
            set
            {
                if (m_Maximize != value)
                {
                    m_Maximize = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps the edit flag out of XML serialization; the same holds for NewObjective
        /// below.
        /// </summary>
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

        [XmlIgnore]
        public bool NewObjective
        {
            get
            {
                return m_New;
            }
            set
            {
                m_New = value;
            }
        }

        #endregion

        #region Constructors

        public Objective()
        {

            // The resource assembly comes from the service manager singleton, which must be set up
            // before any Objective is created.
            System.Resources.ResourceManager rm = new ResourceManager(MyStrings,
                CServiceManager.Instance.ApplicationResourceAssembly) ;
            
            m_Name = rm.GetString("STR_DEFAULTNAME");
            m_Descr = "";
            m_Expression = "";
            m_ValidExpression = true;
            m_LinearExpression = true;
            m_Active = true;
            m_Modified = false;
            m_Maximize = true;
            m_Goal = GoalType.Maximize;
            m_New = false;
            // ID has no setter, so XmlSerializer does not write it.
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }

        public Objective(Objective original)
        {
            // SetEqual copies neither the ID nor NewObjective, so a copy starts with NewObjective
            // false.
            SetEqual(original);
            m_ID = string.Format("{0}_{1}", ID_PREFIX, _index++);
        }

        #endregion

        #region Equals

        /// <summary>
        /// Copies every field through the public getters except m_ID, m_New and m_Linear. m_Goal
        /// comes from original.Goal and so matches original.Maximize, and Modified is copied as
        /// well.
        /// </summary>
        public void SetEqual(Objective original)
        {
            m_Name = original.Name;
            m_Descr = original.Description;
            m_Expression = original.Expression;
            m_ValidExpression = original.ValidExpression;
            m_LinearExpression = original.LinearExpression;
            m_Active = original.Active;
            m_Modified = original.Modified;
            m_Maximize = original.Maximize;
            m_Goal = original.Goal;
        }

        #endregion

        #region IMember Members

        public string ID
        {
            get
            {
                return m_ID;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (!m_Name.Equals(value))
                {
                    m_Name = value;
                    m_Modified = true;
                }
            }
        }

        /// <summary>
        /// This member and the remaining IMember members throw, so code that works through IMember
        /// must not read them on an Objective.
        /// </summary>
        public object Owner
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public object Root
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public bool IsUsed
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public string[] IsUsedBy
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public void Remove()
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
