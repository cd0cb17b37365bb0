/// <summary>
/// A component that takes its values from the build settings when the project is converted for a platform.
/// </summary>
public interface PlatformConversionUpdatable
{
    void UpdateValues(BuildSettingsScriptableObject settings);
}
