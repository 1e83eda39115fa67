/*
 * Sets a WPF window's taskbar-button progress. The window's TaskbarItemInfo is created the first
 * time it is needed.
 */
using System.Windows;
using System.Windows.Shell;

namespace Common.WinInterop.Helpers
{
    public static class Taskbar
    {
        /// <summary>
        /// Same values as WPF's TaskbarItemProgressState.
        /// </summary>
        public enum TaskbarState
        {
            NoProgress,
            Indeterminate,
            Normal,
            Error,
            Paused
        }
    }

    /// <summary>
    /// Shows progress on the window's taskbar button through its TaskbarItemInfo.
    /// </summary>
    public static class TaskbarHelper
    {
        public static void SetTaskbarProgressState(Window window, Taskbar.TaskbarState state)
        {
            // The cast works only while TaskbarState keeps WPF's member order, because each value
            // maps by its number.
            GetTaskbarItemInfo(window).ProgressState = (TaskbarItemProgressState)state;
        }

        public static void SetTaskbarProgress(Window window, double percent)
        {
            // WPF expects a fraction from 0 to 1, so a percent of 42 becomes 0.42.
            GetTaskbarItemInfo(window).ProgressValue = percent / 100.0;
        }

        static TaskbarItemInfo GetTaskbarItemInfo(Window window)
        {
            // Only the first call creates the TaskbarItemInfo. Later calls reuse it, so state and
            // value set earlier stay on the same object.
            if (window.TaskbarItemInfo == null)
                window.TaskbarItemInfo = new TaskbarItemInfo();
            return window.TaskbarItemInfo;
        }
    }
}
