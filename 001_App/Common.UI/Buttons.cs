using System.Windows.Controls;

namespace Common.UI.Controls.Buttons
{
    /// <summary>
    /// The control box's minimize button.
    /// </summary>
    public class MinimizeButton : Button
    {
    }

    /// <summary>
    /// The control box's close button.
    /// </summary>
    public class ExitButton : Button
    {
    }
}
