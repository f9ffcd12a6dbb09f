namespace Strings
{
	/// <summary>
	/// Two name strings, TrainUnit and TrainUnit2, that differ only by the trailing 2.
	/// </summary>
	public static class Dummies
	{
		public const string TrainUnit = "characterpoint";
		public const string TrainUnit2 = "characterpoint2";
	}
}
