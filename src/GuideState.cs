/// <summary>
/// The guide popup. Its content is outside this slice, so what it is opened with goes unused.
/// </summary>
public class GuideState : AbsSniperDialogState
{
}
