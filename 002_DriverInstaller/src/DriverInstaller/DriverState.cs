/*
 * Stages a driver installation passes through, from idle to finished.
 */
namespace DriverInstaller {
    public enum DriverState {
        Idle,
        Downloading,
        Installing,
        Finished
    }
}
