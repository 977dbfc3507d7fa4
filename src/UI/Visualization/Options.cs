/*
 * Holds the optimization settings, which are saved and loaded with XmlSerializer; members marked
 * XmlIgnore are left out of the XML. Most setters raise Modified only when the new value differs
 * from the old one, so callers can test Modified to see whether the settings changed. Valid,
 * RunSuggestedSolutions, Fix, ViewLimited and bFixModify change without touching it.
 */
namespace ELDENIA.Arena.UI.Visualization
{
	using System;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Resources;
	using System.IO;

	public class Options
	{
		/// <summary>
		/// Numbering starts at 1, so casting to int gives a position and not a percentage: PCT80 is
		/// 1, PCT95 is 3 and PCT100 is 6.
		/// </summary>
		public enum ConfidenceLevelType
		{
			PCT80 = 1,
			PCT90,
			PCT95,
			PCT98,
			PCT99,
			PCT100
		}
		public enum ErrorControlType
		{
			NONE = 0,
			FIXEDREPLICATIONS,
			VARYREPLICATIONS
		}

		/// <summary>
		/// XmlSerializer runs this parameterless constructor before it applies stored values, so
		/// any property missing from a file keeps the default set here.
		/// </summary>
		public Options()
		{
			// A new instance starts as modified, so fresh defaults count as unsaved changes.
			_Modified                  = true;
			_Valid                     = true;
			_AutoStop                  = false; 
			_ManualStop                = true;
			_IterationCountStop        = false;
			_NumIterations             = 100;
			_Tolerance                 = DefaultTolerance; 
			_RunSuggestedSolutions     = false; 
			_Fix                       = true;
			string strSolutionsLogFile = null;
			// MyStrings is virtual, so a subclass override is used here even though the subclass
			// constructor body has not run yet.
			ResourceManager rm         = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
			strSolutionsLogFile       = System.IO.Path.GetTempPath() + rm.GetString("STR_LOGFILE");
			// This replaces the temp-folder path built on the line above, so the default log file
			// is the localized STR_LOGFILE name inside the user's Personal folder.
			strSolutionsLogFile       = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), rm.GetString("STR_LOGFILE"));
			_SolutionsLogFile          = strSolutionsLogFile;
			_ErrorControl              = ErrorControlType.FIXEDREPLICATIONS;
			_NumFixedReps              = 1;
			// These bounds apply to VARYREPLICATIONS; the setters do no range check between
			// minimum and maximum.
			_MinVaryReps               = 2;
			_MaxVaryReps               = 10;
			_ConfidenceLevelPct        = ConfidenceLevelType.PCT95;
			_ConfidenceErrorPct        = 0.10;
			m_iLimited                 = 25;
			m_bFixModify               = false;
			_NumSolutions              = 25;
		}

		/// <summary>
		/// Modified is not serialized, so an instance loaded from XML reports true from the
		/// constructor until a caller clears it. Valid, by contrast, is saved.
		/// </summary>
		[XmlIgnore]
		public bool Modified
		{
			get {return _Modified;} 
			set {_Modified = value;} 
		}

		public bool Valid
		{
			get {return _Valid;} 
			set {_Valid = value;} 
		}

		// Stop optimization when solution is reached
		public bool AutoStop
		{
			get {return _AutoStop;} 
			set {if (_AutoStop != value) 
				 {_AutoStop = value; _Modified = true;}
				} 
		}

		public bool ManualStop
		{
			get {return _ManualStop;} 
			set {if (_ManualStop != value) 
				 {_ManualStop = value; _Modified = true;}
				} 
		}

		// Stop after number of iterations
		public bool IterationCountStop
		{
			get {return _IterationCountStop;} 
			set {if (_IterationCountStop != value) 
				 {_IterationCountStop = value; _Modified = true;}
				}
		}

		// Number of iterations
		public int NumIterations
		{
			get {return _NumIterations;} 
			set {if (_NumIterations != value) 
				 {_NumIterations = value; _Modified = true;}
				}
		}

		// Tolerance
		public double Tolerance
		{
			get {return _Tolerance;} 
			set {if (_Tolerance != value) 
				 {_Tolerance = value; _Modified = true;}
				}
		}

		/// <summary>
		/// The constructor reads this for the starting Tolerance of 1.0e-5.
		/// </summary>
		protected double DefaultTolerance 
		{
			get {return  1.0e-5;}            
		}
         
		// Text file for storing simulations
		public string SolutionLogFilePath
		{
			get {return _SolutionsLogFile;} 
			// Equals is an ordinal, case-sensitive comparison, so changing "Log.txt" to "log.txt"
			// counts as a change and sets Modified.
			set {if (_SolutionsLogFile.Equals(value) == false) 
				 {_SolutionsLogFile = value; _Modified = true;}
				}
		}
		// Error control type
		public ErrorControlType ErrorControl
		{
			get {return _ErrorControl;} 
			set {if (_ErrorControl != value) 
				 {_ErrorControl = value; _Modified = true;}
				}
		}

		// Integer Replications
		public int NumFixedReplications
		{
			get {return _NumFixedReps;} 
			set {if (_NumFixedReps != value) 
				 {_NumFixedReps = value; _Modified = true;}
				}
		}
		// Varying Replications Minimum
		public int NumMinimumReplications
		{
			get {return _MinVaryReps;} 
			set {if (_MinVaryReps != value) 
				 {_MinVaryReps = value; _Modified = true;}
				}
		}
		// Varying Replications Maximum
		public int NumMaximumReplications
		{
			get {return _MaxVaryReps;} 
			set {if (_MaxVaryReps != value) 
				 {_MaxVaryReps = value; _Modified = true;}
				}
		}
		// Confidence Level % (+/-)
		public ConfidenceLevelType ConfidenceLevelPercent
		{
			get {return _ConfidenceLevelPct;} 
			set {if (_ConfidenceLevelPct != value) 
				 {_ConfidenceLevelPct = value; _Modified = true;}
				}
		}
		// Confidence Error +/-$ Error
		public double ConfidenctErrorPct
		{
			get {return _ConfidenceErrorPct;} 
			set {if (_ConfidenceErrorPct != value) 
				 {_ConfidenceErrorPct = value; _Modified = true;}
				}
		}

		// Run suggested solutions
		public bool RunSuggestedSolutions
		{
			get {return _RunSuggestedSolutions;} 
			set {_RunSuggestedSolutions = value;} 
		}

		// Fix model variables
		public bool Fix
		{
			get {return _Fix;} 
			set {_Fix = value;} 
		}

		protected virtual string MyStrings 
		{
			get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.OptionsStrings"; }
		}

		[XmlIgnore]
		public int ViewLimited
		{
			get {return m_iLimited;}
			set {m_iLimited = value;}
		}

		// Fix model variables
		[XmlIgnore]
		public bool bFixModify
		{
			get {return m_bFixModify;}
			set {m_bFixModify = value;}
		}

		/// <summary>
		/// NumSolutions is not serialized and returns to 25 on every load, yet changing it still
		/// sets Modified.
		/// </summary>
		[XmlIgnore]
		public int NumSolutions
		{
			get {return _NumSolutions;} 
			set
			{
				if (_NumSolutions != value)
				{	
					_NumSolutions = value; 
					_Modified = true;
				}
			}
				
		}
		
		private bool                   _Modified;
		private bool                   _Valid;
		private bool                   _AutoStop;
		private bool                   _ManualStop;
		private bool					_IterationCountStop;
		private int                    _NumIterations;
		private double                 _Tolerance;
		private string                 _SolutionsLogFile;
		private bool                   _RunSuggestedSolutions;
		private bool                   _Fix;
		private int                    m_iLimited;
		private bool                   m_bFixModify;
		private int                    _NumSolutions;


		private ErrorControlType       _ErrorControl;
		private int                    _NumFixedReps;
		private int                    _MinVaryReps;
		private int                    _MaxVaryReps;
		private ConfidenceLevelType    _ConfidenceLevelPct;
		private double                 _ConfidenceErrorPct;
		
	}
}
