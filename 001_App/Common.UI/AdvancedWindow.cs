using System.Windows;

namespace Common.UI.Controls
{
    /// <summary>
    /// Base window of the product's dialogs.
    /// </summary>
    public class AdvancedWindow : Window
    {
    }
}
