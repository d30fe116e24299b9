/// <summary>
/// A hold that slides along its capsule.
/// </summary>
public class SliderDot : Dot
{
}
