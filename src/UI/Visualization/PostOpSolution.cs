/*
 * Pairs a solution ID with the iteration it came from; SolutionID is -1 until assigned, while
 * Iteration starts at 0.
 */
namespace ELDENIA.Arena.UI.Visualization
{
	public class PostOpSolution 
	{
		public PostOpSolution() 
		{
			_solutionID = -1;
		}

		public int SolutionID
		{
			get { return _solutionID;} 
			set { _solutionID = value;}
		}

		public int  Iteration
		{
			get { return _iteration;} 
			set { _iteration = value;}
		}

		protected int _solutionID;

		protected int _iteration;

	}
}
