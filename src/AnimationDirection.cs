/// <summary>
/// Names seven animation kinds: four edge directions, then HIDE, SCALE and FADE, valued zero to
/// six.
/// </summary>
public enum AnimationDirection
{
    LEFT,
    RIGHT,
    TOP,
    BOTTOM,
    HIDE,
    SCALE,
    FADE,
}
