/*
 * Collects the help page names for the OptQuest windows as public constants, so callers can open a
 * topic without creating an instance. The class holds no other state.
 */
namespace ELDENIA.Arena.UI.Visualization
{
    public class OptDefinitions
    {
        #region Declarations
        /// <summary>
        /// Opt World help topics
        /// </summary>
        public const string HELP_TOPIC_OPTQUEST_INTRO =
            "Using_OptQuest_An_overview.htm";
        /// <summary>
        /// The controls, constraints, best solutions, objectives, progress, responses and suggested
        /// solutions pages follow the same pattern.
        /// </summary>
        public const string HELP_TOPIC_OPTQUEST_CONTROLS =
           "Controls.htm";
        public const string HELP_TOPIC_OPTQUEST_CONSTRAINTS =
           "Constraints_window.htm";
        public const string HELP_TOPIC_OPTQUEST_BEST_SOLUTIONS =
            "Best_Solutions.htm";
        public const string HELP_TOPIC_OPTQUEST_OBJECTIVES =
            "Objectives_Summary.htm";
        public const string HELP_TOPIC_OPTQUEST_OPTIMIZATION =
            "Optimization_Progress.htm";
        public const string HELP_TOPIC_OPTQUEST_RESPONSES =
           "Responses.htm";
        public const string HELP_TOPIC_OPTQUEST_SUGGESTED_SOLUTIONS =
            "Suggested_solutions_window.htm";
        

        
        #endregion

        #region Constructors
        public OptDefinitions()
        {

        }
        #endregion
    }
}
