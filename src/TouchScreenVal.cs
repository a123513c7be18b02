/// <summary>
/// A plain class, not a component, with no members.
/// </summary>
public class TouchScreenVal {
}
