namespace ELDENIA.Arena.UI.Visualization
{
	using System;
	using System.Resources;

    //
    // Class OQDouble
    // 
    // Base class for internal double usage
    // Overrides the default double manipulations 
    // with epsilon checking for double comparisons
    //
    public class OQDouble
    {
		//provides finer precision for comparing is 'almost' the same value
		private const double EPSILON          = 0.00005;
		/// <summary>
		/// Magnitudes at or beyond int.MaxValue are treated as infinite.
		/// </summary>
		private const double INFINITY         = 2147483647.0;
		private const double BIGETHRESHOLD    = 1000000.0;
		private const double SMALLETHRESHOLD  = 0.000001;

		/// <summary>
		/// Chooses how ToString formats the value unless it is infinite, near zero or of extreme
		/// magnitude.
		/// </summary>
		public enum DisplayType
		{
			DISPLAY_INTEGER      = 0,
			DISPLAY_DOUBLE        ,
			DISPLAY_PERCENT       ,
			DISPLAY_DOLLAR		  
		}

        // Constructor
        public OQDouble(double dval) 
        {
            Value = dval;
            m_DisplayFormat = DisplayType.DISPLAY_DOUBLE;
        }

        // Constructor with Display change
        public OQDouble(double dval, DisplayType displayType)
        {
            Value = dval;
            m_DisplayFormat = displayType;
        }
        protected virtual string MyStrings 
		{
			get { return "ELDENIA.Arena.UI.Localization.VisOptQuest.OQDoubleStrings"; }
		}

        // Wrap double to allow Epsilon Checking
        public double Value 
        {
        	get { return m_Value; }
        	set {
        			// Values within EPSILON of zero are stored as exact zero, e.g. 0.00003 becomes
        			// 0.0, so later comparisons and formatting see a clean zero.
        			m_Value = value; 
					// If the value is close to 0
					if (EQ(0.0))
						m_Value = 0.0;
        		}
        }

        // Display Format
        public DisplayType DisplayFormat
        {
        	get { return m_DisplayFormat; }
        	set { m_DisplayFormat = value; }
        }

        // Properties
        public bool IsInfinity 
        {
        	get {
                	double r = 0.0;
					r = Math.Round(m_Value);
					if( r >= INFINITY | r <= -INFINITY )
						return true;
					return false;
				}
		}
								
        // Operators
		// m_Value >= value2
        public bool GE(double value2) { if(m_Value + EPSILON >= value2) return true; return false; }
		// m_Value <= value2
        public bool LE(double value2) { if(m_Value - EPSILON <= value2) return true; return false; }
		// value2 = m_Value
        public bool EQ(double value2) { if(Math.Abs(m_Value - value2) <= EPSILON) return true; return false; }
		// m_Value > value2    (not >=)
        public bool GT(double value2) { if(m_Value > value2 + EPSILON) return true; return false; }
		// m_Value < value2    (not <=)
        public bool LT(double value2) { if(m_Value < value2 - EPSILON) return true; return false; }

        /// <summary>
        /// Infinite values become localized text; other nonzero values at or above 1,000,000 or at
        /// or below 0.000001 in magnitude use exponential format; the rest follow DisplayFormat.
        /// </summary>
        override public string ToString()
        {
            double r = 0.0;
			r = Math.Round(m_Value * 100 / 100); 
			if( r >= INFINITY | r <= -INFINITY )
            	if (GE(INFINITY) | LE(-INFINITY))
				{
				ResourceManager rm = new ResourceManager(MyStrings, ELDENIA.ADK.UI.CServiceManager.Instance.ApplicationResourceAssembly);
				if (GE(INFINITY))
					return rm.GetString("STR_MAXINFINITY");
				if (LE(-INFINITY))
					return rm.GetString("STR_MININFINITY");
				}
			string strRet = null;
			if (EQ(0.0) == false)	// We don't need to convert 0.0 to 0.000000 (6 decimal points)
									// we do want to convert 0.0 to 0
			{
				double dAbs = 0.0;
				dAbs = Math.Abs(m_Value);
				// With value 2500000.0 this returns "2.500000E+006" whatever the DisplayFormat.
				if ( (dAbs >= BIGETHRESHOLD) | (dAbs <= SMALLETHRESHOLD) )
				{	// E means exponential format
					strRet = m_Value.ToString("E");
                    return strRet;
				}
			}
            switch(m_DisplayFormat) 
            {
                case DisplayType.DISPLAY_DOUBLE : 
                    strRet = m_Value.ToString("F6");	// 3/8/06 changed here to avoid unnecessary changes in XML. In the future when we use this class outside OQ (moving it to Core), the formatting should not be tied to the 
														//point-system in arena.
                    break;
                case DisplayType.DISPLAY_INTEGER :
					strRet = m_Value.ToString("F0"); // 5/23/06 Convert to int
                    break;
                case DisplayType.DISPLAY_PERCENT : 
                    // Percent adds a "%" sign without scaling, so 12.34 shows as "12.3%".
                    strRet = m_Value.ToString("F1") + "%";
                    break;
                case DisplayType.DISPLAY_DOLLAR : 
                    strRet = "$" + m_Value.ToString("F2");
                    break;
                default:
                    strRet = m_Value.ToString("F6");	// 3/8/06 changed here to avoid unnecessary changes in XML. In the future when we use this class outside OQ (moving it to Core), the formatting should not be tied to the 
														//point-system in arena.
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Rounds by formatting with "F" and n decimals and parsing back, so n must be a valid
        /// format precision; with 3.14159 and n = 2 the result is 3.14.
        /// </summary>
        public double RoundToNPlaces(int n)
        {
            string strFormat = null;
            double dRet = 0.0;
            string strRet = null;
            strFormat = "F"+ n.ToString();
            strRet = m_Value.ToString(strFormat);
            dRet = System.Convert.ToDouble(strRet);
            return dRet;
        }
		
		protected double m_Value;
		protected DisplayType m_DisplayFormat;                       
    }
}
