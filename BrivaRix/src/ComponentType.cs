/// <summary>
/// Which component a ComponentData entry holds.
/// </summary>
public enum ComponentType
{
    Image,
    Text,
    RawImage,
    ParticleSystem
}
