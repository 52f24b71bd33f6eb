
/// <summary>
/// A computer army.
/// </summary>
public class GPlayerIA : GPlayer {
}
