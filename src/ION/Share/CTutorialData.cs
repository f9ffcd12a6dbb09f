using System.Collections.Generic;

namespace ION.Share
{
	/// <summary>
	/// One step of a tutorial; Data carries what the step type needs (a message index, a flag, a
	/// figure, a unit id ...).
	/// </summary>
	public class CTutorialStep
	{
		public TUTORIAL_STEP_TYPE	stepType;
		public object				Data = null;
	}

	/// <summary>
	/// A tutorial: its index and its steps in order.
	/// </summary>
	public class CTutorialData
	{
		public uint					idxTutorial = 0;
		public List<CTutorialStep>	stepList = new List<CTutorialStep>();

		public int StepCount
		{
			get { return stepList.Count; }
		}
	}
}
