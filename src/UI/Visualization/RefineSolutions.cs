/*
 * Holds the settings for refining optimization results: extra replications, the number of top
 * solutions to rank, a maximum, an indifference amount and a confidence probability. Values are
 * stored as text, with int and double views that convert on every read and write. Setters raise
 * Modified only when the value actually changes. The probability is kept both as percent text and
 * as a Probability enum, and the refine type also has a display enum mapped from the stored one.
 * Each instance takes an ID from a static counter, and SetEqual copies settings but not the ID.
 */
#region UsingDirectives
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
#endregion

namespace ELDENIA.Arena.UI.Visualization
{
	public class RefineSolutions
	{
		private RefineAdvancedOpt _RefineAdvOpt;

		private bool _Modified;
		/// <summary>True if the optimization has been modified since it was last saved.</summary>
		[XmlIgnore]
		public bool Modified
		{
			get { return _Modified; }
			set { _Modified = value; }
		}



		/// <summary>
		/// Shared by all instances and incremented by both constructors, so IDs run OPT_RS_1,
		/// OPT_RS_2, and so on in creation order.
		/// </summary>
		protected static int _index = 1;
		private const string ID_PREFIX = "OPT_RS";
		protected string m_ID;

		private string m_strAdditional;
		[XmlIgnore]
		public string strAdditional
		{
			get { return m_strAdditional; }
			set
			{
				if ((m_strAdditional != value))
				{
					m_strAdditional = value;
					_Modified = true;
				}
			}
		}

		private string m_strBest_RunMore;
		[XmlIgnore]
		public string strBest_RunMore
		{
			get { return m_strBest_RunMore; }
			set
			{
				if ((m_strBest_RunMore != value))
				{
					m_strBest_RunMore = value;
					_Modified = true;
				}
			}
		}

		/// <summary>
		/// Unlike the other settings, changing this does not set Modified.
		/// </summary>
		private int m_iNumberofCompletedIterations;

		[XmlIgnore]
		public int iNumberofCompletedIterations
		{
			get { return m_iNumberofCompletedIterations; }
			set { m_iNumberofCompletedIterations = value; }
		}

		private string m_strMax;
		[XmlIgnore]
		public string strMax
		{
			get { return m_strMax; }
			set
			{
				if ((m_strMax != value))
				{
					m_strMax = value;
					_Modified = true;
				}
			}
		}

		/// <summary>
		/// The rank-and-select control reads this text as the number of ranked solutions.
		/// </summary>
		private string m_strBest_RunRank;
		[XmlIgnore]
		public string strBest_RunRank
		{
			get { return m_strBest_RunRank; }
			set
			{
				if ((m_strBest_RunRank != value))
				{
					m_strBest_RunRank = value;
					_Modified = true;
				}
			}
		}

		private string m_strIndifference;
		[XmlIgnore]
		public string strIndifference
		{
			get { return m_strIndifference; }
			set
			{
				if ((m_strIndifference != value))
				{
					m_strIndifference = value;
					_Modified = true;
				}
			}
		}

		/// <summary>
		/// Recognized percent texts also update EnumProbability. Any other text is stored as given
		/// and the enum keeps its earlier value; for example, "97%" leaves PCT95 from the
		/// constructor.
		/// </summary>
		private string m_strProbability;
		[XmlIgnore]
		public string strProbability
		{
			get { return m_strProbability; }
			set
			{
				if ((this.m_strProbability != value))
				{
                    m_strProbability = value;
                    switch (m_strProbability)
                    {
                        case "80%": m_enumProbability = Probability.PCT80; break;
                        case "90%": m_enumProbability = Probability.PCT90; break;
                        case "95%": m_enumProbability = Probability.PCT95; break;
                        case "98%": m_enumProbability = Probability.PCT98; break;
                        case "99%": m_enumProbability = Probability.PCT99; break;
                        case "99.9%": m_enumProbability = Probability.PCT999; break;
                        default: break;
                    }
					_Modified = true;
				}
			}
		}

		/// <summary>
		/// The setter writes the matching percent text straight to the field, so the string
		/// setter's mapping does not run again.
		/// </summary>
		private Probability m_enumProbability;
		[XmlIgnore]
		public Probability EnumProbability
		{
			get { return m_enumProbability; }
			set
			{
				if ((m_enumProbability != value))
				{
					m_enumProbability = value;
					_Modified = true;

					switch (value)
					{
						case Probability.PCT999:
							m_strProbability = "99.9%";
							break;
						case Probability.PCT80:
							m_strProbability = "80%";
							break;
						case Probability.PCT90:
							m_strProbability = "90%";
							break;
						case Probability.PCT95:
							m_strProbability = "95%";
							break;
						case Probability.PCT98:
							m_strProbability = "98%";
							break;
						case Probability.PCT99:
							m_strProbability = "99%";
							break;
						default:
							break;
					}
				}
			}
		}

		protected RefineAdvancedOpt m_RefineType;
		[XmlIgnore]
		public RefineAdvancedOpt RefineType
		{
			get { return m_RefineType; }
			set
			{
				if (m_RefineType != value)
				{
					m_RefineType = value;
					_Modified = true;
				}
			}
		}

		protected RefineAdvancedOptDisplay m_RefineTypeDisplay;
		[XmlIgnore]
		public RefineAdvancedOptDisplay RefineType2
		{
			get
			{
				switch (m_RefineType)
				{
					case RefineAdvancedOpt.NO_ADVANCEDOPT:
						m_RefineTypeDisplay = RefineAdvancedOptDisplay.NoAdvanced;
						break;
					case RefineAdvancedOpt.RUNMOREREPILICATIOS:
						m_RefineTypeDisplay = RefineAdvancedOptDisplay.RunMoreReplications;
						break;
					case RefineAdvancedOpt.RUNRANKANDSELECT:
						m_RefineTypeDisplay = RefineAdvancedOptDisplay.RunRankAndSelect;
						break;
				}
				return m_RefineTypeDisplay;
			}
			set
			{
				if ((RefineType2 != value))
				{
					m_RefineTypeDisplay = value;
					_Modified = true;

					switch (m_RefineTypeDisplay)
					{
						case RefineAdvancedOptDisplay.NoAdvanced:
							m_RefineType = RefineAdvancedOpt.NO_ADVANCEDOPT;
							break;
						case RefineAdvancedOptDisplay.RunMoreReplications:
							m_RefineType = RefineAdvancedOpt.RUNMOREREPILICATIOS;
							break;
						case RefineAdvancedOptDisplay.RunRankAndSelect:
							m_RefineType = RefineAdvancedOpt.RUNRANKANDSELECT;
							break;
						default:
							break;
					}
				}

			}

		}


		#region property int


		/// <summary>
		/// Converts the stored text on every read. Non-numeric text throws FormatException, and a
		/// null field gives 0.
		/// </summary>
		[XmlIgnore]
		public int intAdditional
		{
			get { return Convert.ToInt32(this.m_strAdditional); }
			set
			{
				if ((m_strAdditional != value.ToString()))
				{
					m_strAdditional = value.ToString();
					_Modified = true;
				}
			}
		}


		[XmlIgnore]
		public int intMax
		{
			get { return Convert.ToInt32(this.m_strMax); }
			set
			{
				if ((m_strMax != value.ToString()))
				{
					m_strMax = value.ToString();
					_Modified = true;
				}
			}
		}

		/// <summary>
		/// Setting the rank count through this property also overwrites strBest_RunMore. The string
		/// setters change each count on its own.
		/// </summary>
		[XmlIgnore]
		public int intBest_RunRank
		{
			get { return Convert.ToInt32(this.m_strBest_RunRank); }
			set
			{
				if ((this.m_strBest_RunRank != value.ToString()))
				{
					m_strBest_RunRank = value.ToString();
					m_strBest_RunMore = value.ToString();
					_Modified = true;
				}
			}
		}
		#endregion

		#region property double

		/// <summary>
		/// Empty text reads as 0.00001, the constructor's default. Both directions use the current
		/// culture, so text the setter writes reads back the same.
		/// </summary>
		[XmlIgnore]
		public double dblIndifference
		{
			get
			{
				if (m_strIndifference.Equals(String.Empty))
					return 0.00001;

				return Convert.ToDouble(m_strIndifference);
			}
			set
			{
				if ((m_strIndifference != value.ToString()))
				{
					m_strIndifference = value.ToString();
					_Modified = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// Starts unmodified, with every count at "1", indifference 0.00001 and 95% confidence.
		/// </summary>
		public RefineSolutions()
			: base()
		{
			_RefineAdvOpt = RefineAdvancedOpt.NO_ADVANCEDOPT;
			_Modified = false;

			m_strAdditional = "1";
			m_strBest_RunMore = m_strBest_RunRank = "1";
			m_strMax = "1";
			m_strIndifference = "0.00001";
			m_iNumberofCompletedIterations = 0;
			m_strProbability = "95%";
			m_enumProbability = Probability.PCT95;
			
			m_ID = String.Format("{0}_{1}", ID_PREFIX, _index++);
		}

		/// <summary>A copy constructor for the RefineSolutions class.</summary>
		public RefineSolutions(RefineSolutions original)
		{
			// Copies settings, including the Modified flag, then takes a new ID so the copy stays
			// distinct.
			this.SetEqual(original);

			m_ID = String.Format("{0}_{1}", ID_PREFIX, _index++);
		}

		/// <summary>
		/// Writes the fields directly, so no setter runs and Modified is copied, not raised. The ID
		/// and the completed-iteration count are not copied. The display enum is recomputed by
		/// RefineType2's getter.
		/// </summary>
		public void SetEqual(RefineSolutions original)
		{
			this._RefineAdvOpt = original.RefineType;
			this.m_RefineType = original.RefineType;
			this._Modified = original.Modified;
			this.m_strAdditional = original.strAdditional;
			this.m_strBest_RunMore = original.strBest_RunMore;
			this.m_strBest_RunRank = original.strBest_RunRank;
			this.m_strMax = original.strMax;
			this.m_strIndifference = original.strIndifference;
			this.m_strProbability = original.strProbability;
			this.m_enumProbability = original.EnumProbability;
		}

		public string ID
		{
			get { return m_ID; }
		}
	}
}
