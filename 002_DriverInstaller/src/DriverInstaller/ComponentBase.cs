namespace DriverInstaller {
    /// <summary>
    /// Base of the installer's components.
    /// </summary>
    public abstract class ComponentBase {
    }
}
