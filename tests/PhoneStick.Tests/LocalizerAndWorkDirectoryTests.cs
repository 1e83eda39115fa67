/*
 * Checks that the default English table fills every installer text field of Localizer. Also checks
 * that WorkDirectory.GetSubDirectory creates a folder only when asked to.
 */
using System;
using System.IO;
using System.Linq;
using App;
using Xunit;

namespace PhoneStick.Tests {
	public class LocalizerAndWorkDirectoryTests {
		[Fact]
		public void Localizer_WithNoLocaleSet_LoadsEveryInstallerTextOfTheEnglishTable() {
			var current = Localizer.Current;
			Assert.Equal("Try Again", current.DiBtnTryAgain);
			// The installer reads every di_ text but the cancel one; a misspelt key leaves its field null.
			var missing = typeof(Localizer).GetFields()
				.Where(field => field.Name.StartsWith("Di") && field.Name != "DiContentCanceled" && field.GetValue(current) == null)
				.Select(field => field.Name);
			Assert.Empty(missing);
		}

		[Fact]
		public void WorkDirectory_GetSubDirectory_CreatesOnlyWhenAsked() {
			var name = "tests-" + Guid.NewGuid().ToString("N");
			// With false, a missing folder yields null and nothing is created. Without the flag,
			// the folder is created.
			Assert.Null(WorkDirectory.GetSubDirectory(name, false));
			var created = WorkDirectory.GetSubDirectory(name);
			try {
				Assert.True(Directory.Exists(Path.Combine(WorkDirectory.WorkDirectoryPath, name)));
				// A second lookup that does not create must find the same path.
				Assert.Equal(created.FullName, WorkDirectory.GetSubDirectory(name, false).FullName);
			} finally {
				// Deletes the uniquely named folder so that repeated runs leave nothing behind.
				created.Delete();
			}
		}
	}
}
