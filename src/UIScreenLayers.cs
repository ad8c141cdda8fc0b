/// <summary>
/// Names eight layers, LAYER_1 at value zero through LAYER_8 at seven.
/// </summary>
public enum UIScreenLayers
{
    LAYER_1,
    LAYER_2,
    LAYER_3,
    LAYER_4,
    LAYER_5,
    LAYER_6,
    LAYER_7,
    LAYER_8,
}
