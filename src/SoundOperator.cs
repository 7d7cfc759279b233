/// <summary>
/// The sound event posted through the router when play pauses or continues.
/// </summary>
public class SoundOperator
{
	public enum OperatorType
	{
		Pause,
		Continue,
	}
}
