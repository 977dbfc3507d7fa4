/*
 * Static helpers append each exception to a log file and, only when ShowDebug is set, also show
 * its text in an error message box. Each log entry has four lines: the CurrentFile value, the
 * local time, the exception text and a blank separator. General exceptions go to Exception.log in
 * the user's temp folder, while OptQuest exceptions go to Exception.log in the process's current
 * directory, so the two kinds end up in different files.
 */
namespace ELDENIA.Arena.UI.Visualization
{
	using System;
	using System.IO;
	using System.Windows.Forms;


	public class OptQuestEx
	{
		// Debug flag
		public static bool ShowDebug
		{
			get {return _ShowDebug;} 
			set {_ShowDebug = value;}
		}

		public static string CurrentFile 
		{
			get {return _CurrentFile;} 
			set {_CurrentFile = value;}
		}

		public static void ShowException(System.Exception ex)
		{
			LogException(ex);
			if (ShowDebug == true)
			{
				MessageBox.Show(ex.ToString(),"Debug Info", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public static void ShowOQExException(com.opttek.optquest.COptQuestException oqex)
		{
			LogOQException(oqex);
			if (ShowDebug == true)
			{
				MessageBox.Show(oqex.Description(),"Debug Info", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		
		public static void LogException(System.Exception theException)
		{
			try
			{
				// Use the temp folder to log the exception
				string logFilePath = System.IO.Path.GetTempPath() + "Exception.log";
				StreamWriter writer = new StreamWriter(logFilePath, true);
				writer.WriteLine(_CurrentFile);
				writer.WriteLine(System.DateTime.Now.ToString());
				writer.WriteLine(theException.ToString());
				writer.WriteLine("  ");
				writer.Close();
			}
			catch (System.Exception lastException)
			{
				// An error while writing the log is passed to CReports.ReportError and is not
				// rethrown to the caller.
				ELDENIA.ADK.UI.CReports.ReportError(lastException);
			}
		}

		public static void LogOQException(com.opttek.optquest.COptQuestException theException)
		{
			try
			{
				string logFilePath = Directory.GetCurrentDirectory() + "\\" + "Exception.log";
				StreamWriter writer = new StreamWriter(logFilePath, true);
				writer.WriteLine(_CurrentFile);
				writer.WriteLine(System.DateTime.Now.ToString());
				writer.WriteLine(theException.Description());
				writer.WriteLine("  ");
				writer.Close();
			}
			catch (System.Exception lastException)
			{
				ELDENIA.ADK.UI.CReports.ReportError(lastException);
			}
		}


		private static bool _ShowDebug;
		private static string _CurrentFile;
	}
}
