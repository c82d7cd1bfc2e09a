/*
 * Shows the closing message page: Init localizes the body text and OK button, applies the shared
 * flow direction, focuses OK and subscribes Loaded to the application-wide LoadCompleted event.
 * NextPage ends the wizard through CancelWizard regardless of which control raised it.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Navigation;

namespace TVWizard10ft
{
    public partial class Exiting : Grid
    {
        private void Init(object sender, EventArgs args)
        {
            Body_NoTv.Text = data.LocRM.GetString("Body_NoTv", data.culture_Info);
            TextBlock_3.Text = data.LocRM.GetString("NoTv_TextBlock_3", data.culture_Info);
            OK.Content = data.LocRM.GetString("OK", data.culture_Info);

            FlowDirection = data.FlowDirection;
            this.OK.Focus();
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(Loaded);
        }
        private void testing(object sender, RoutedEventArgs rr)
        { }

        private void NextPage(object sender, EventArgs e)
        {
            data.CommonUtils.CancelWizard();
        }

        /// <summary>
        /// Unsubscribes itself so that it runs once, then hides the navigation window's back and
        /// forward chrome. A main window that is not a NavigationWindow would make the cast throw.
        /// </summary>
        private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(Loaded);
            NavigationWindow parentNavigationWindow = (NavigationWindow)Application.Current.MainWindow;
            Thickness tk = Application.Current.MainWindow.BorderThickness;
            Application.Current.MainWindow.BorderThickness = tk;
            if (parentNavigationWindow != null)
            {
                parentNavigationWindow.ShowsNavigationUI = false;
            }
        }

    }
}
