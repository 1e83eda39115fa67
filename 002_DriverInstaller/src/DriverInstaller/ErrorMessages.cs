using System.Collections.Generic;
using App;

namespace DriverInstaller {
    public sealed class ErrorMessage {
        public string Title;
        public string Discription;
    }

    /// <summary>
    /// The errors the installer can report: [0] the download error, [1] the installation error.
    /// </summary>
    public sealed class ErrorMessages : List<ErrorMessage> {
        public ErrorMessages() {
            Add(new ErrorMessage { Title = Localizer.Current.DiTitleDownloadingError, Discription = Localizer.Current.DiContentDownloadingError });
            Add(new ErrorMessage { Title = Localizer.Current.DiTitleInstallationError, Discription = Localizer.Current.DiContentInstallationError });
        }
    }
}
