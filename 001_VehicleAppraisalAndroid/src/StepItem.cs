namespace VehicleAppraisal.Android
{
    /// <summary>
    /// One step of the appraisal step bar. StepNumber starts at 1 and follows the order of
    /// AppraisalStep.
    /// </summary>
    public class StepItem
    {
        public int StepNumber { get; private set; }

        public StepItem(int stepNumber)
        {
            StepNumber = stepNumber;
        }
    }
}
