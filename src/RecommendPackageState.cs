/// <summary>
/// The package offer popup. Its content is outside this slice, so what it is opened with goes unused.
/// </summary>
public class RecommendPackageState : AbsSniperDialogState
{
}
