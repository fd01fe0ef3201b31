/// <summary>
/// A background splat; BackgroundSplatGenerator moves only objects that carry one.
/// </summary>
public class SplatItem : BackgroundItem
{
}
