/*
 * Code-behind for a window's close and minimize buttons. Two bool dependency properties, both
 * false by default, let markup choose whether minimize is shown and whether white buttons are
 * used. The click handlers forward to public Raise methods, which fire CloseInvoked and
 * MinimizeInvoked.
 */
using System;
using Common.UI.Controls.Buttons;
using System.Windows;
using System.Windows.Controls;
using Common.Core;

namespace Common.Animations.Controls
{
    /// <summary>
    /// Interaction logic for WindowControlBox.xaml
    /// </summary>
    public partial class WindowControlBox
    {

        public WindowControlBox()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ShowMinimizeButtonProperty =
            DependencyProperty.Register("ShowMinimizeButton", typeof(bool), typeof(WindowControlBox), new UIPropertyMetadata(false));


        public static readonly DependencyProperty UseWhiteButtonsProperty =
            DependencyProperty.Register("UseWhiteButtons", typeof(bool), typeof(WindowControlBox), new UIPropertyMetadata(false));
       



        public event Action CloseInvoked;

        public event Action MinimizeInvoked;

        public void RaiseCloseInvoked()
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call can't cause a null invocation.
            var handler = CloseInvoked;
            if (handler != null) handler();
        }

        public void RaiseMinimizeInvoked()
        {
            var handler = MinimizeInvoked;
            if (handler != null) handler();
        }

        public bool ShowMinimizeButton
        {
            // Bindings and styles set the value through the dependency property, not through this
            // wrapper, so keep the accessors limited to GetValue and SetValue.
            get { return (bool)GetValue(ShowMinimizeButtonProperty); }
            set { SetValue(ShowMinimizeButtonProperty, value); }
        }

        public bool UseWhiteButtons
        {
            get { return (bool)GetValue(UseWhiteButtonsProperty); }
            set { SetValue(UseWhiteButtonsProperty, value); }
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            RaiseCloseInvoked();
        }

        private void minimizeBtn_Click(object sender, RoutedEventArgs e)
        {
            RaiseMinimizeInvoked();
        }
    }
}
