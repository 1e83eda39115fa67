/*
 * Checks whether the current Windows identity belongs to a built-in role, such as Administrators.
 */
using System.Security.Principal;

namespace Common.WinInterop.Helpers
{
    public static class WindowsUsersHelper
    {
        public static bool IsCurrentUserInRole(WindowsBuiltInRole role)
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(role);
        }
    }
}
