/*
 * Records the wall-clock start and end of an optimization run and writes a short summary with
 * where the best solution was found. SetOptStartTime and SetOptEndTime should be called before
 * PrintSummary, or the unset times print as DateTime's default value.
 */
using System;
using System.IO;

namespace ELDENIA.Arena.UI.Visualization
{
	public class OptSummary
	{
		public OptSummary(Optimization opt)
		{
			m_Opt = opt;
			m_TotalSimulationTime = new TimeSpan(0);
		}

		public void SetOptStartTime()
		{
			m_StartTime = System.DateTime.Now;
		}
		public void SetOptEndTime()
		{
			m_EndTime = System.DateTime.Now;
		}

		public void PrintSummary(StreamWriter log)
		{
			com.opttek.optquest.COptQuestSolution optBestSol = null;
			optBestSol = m_Opt.GetBestSolution();
			// With no best solution nothing is written, not even the heading.
			if (optBestSol == null) return;

			log.WriteLine(" ");
			log.WriteLine("Optimization Summary");
			log.WriteLine("Optimization started at " + m_StartTime.ToString() 
				+ " and ended at " + m_EndTime.ToString());
			log.WriteLine("Best solution generated at simulation "+ optBestSol.GetIteration().ToString() 
				+ " of " + m_Opt.GetNumberofCompletedIterations().ToString() + " total simulations.");
			log.WriteLine(" ");
			log.Flush();
		}		

		//cache appropriate objects
		protected Optimization m_Opt;

		protected System.DateTime m_StartTime; 
		protected System.DateTime m_EndTime;
		protected System.TimeSpan m_TotalSimulationTime;
	}//end of class OptSummary
}
