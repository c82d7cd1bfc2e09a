/*
 * Runs the wizard page that NextPage re-shows while data.TvObj reports TvType 0 and no digital TV,
 * with TryBtn and ForceBtn choosing the path on. Init localizes the texts, records the page on
 * data.PageList, checks TryBtn and focuses Next. NextPage reads the digital flag and TvType to
 * pick HDTVPage, SDTVPage, ConnectorSelectionPage or this page again; in automatic mode it applies
 * the configuration and goes to Timer.Xaml instead. Main_KeyDown moves focus by key, and Up and
 * Down check the radio button they land on.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Windows.Navigation;
using Microsoft.Win32;
using System.ServiceProcess;

namespace TVWizard10ft
{
	// NoTv.xaml の相互作用ロジック
    /// <summary>
    /// NoTv.xaml の相互作用ロジック
    /// </summary>
    public partial class NoTv : Grid
    {

        private void Init(object sender, EventArgs args)
        {

            // Texts come from data.LocRM in data.culture_Info, the culture LangSel's Nxt handler
            // resolved, so they follow that choice including its en-US fallback.
            Body_NoTv.Text = data.LocRM.GetString("NoTv_Body_NoTv", data.culture_Info);
            TextBlock_1.Text = data.LocRM.GetString("NoTv_TextBlock_1", data.culture_Info);
            TryBtn.Content = data.LocRM.GetString("TryBtn", data.culture_Info);
            ForceBtn.Content = data.LocRM.GetString("ForceBtn", data.culture_Info);
            Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Back.Content = data.LocRM.GetString("Back", data.culture_Info);

            this.FlowDirection = data.FlowDirection;
            //update the page stack
            string Xamlfile = this.ToString();
            // With a type name such as TVWizard10ft.NoTv this gives NoTv.Xaml; when the page
            // navigates to itself the stack already ends with that name, so it is not pushed
            // again.
            Xamlfile = Xamlfile.Substring(Xamlfile.IndexOf('.') + 1, (Xamlfile.Length - Xamlfile.IndexOf('.') - 1)) + ".Xaml";
            //if the page is already on top of the stack, dont add it again.
            if ((string)data.PageList[data.PageList.Count - 1] != Xamlfile)
                data.PageList.Add(Xamlfile);


            data.backing = false;


            TryBtn.IsChecked = true;
            Next.Focus();
            KeyDown += Main_KeyDown;
            // Added on each initialization, including when this page navigates to itself; Loaded
            // removes it once this page's load completes.
            Application.Current.LoadCompleted += (Loaded);
            TryBtn.IsChecked = true;
        }

        private void OnMouseEnter(object sender, MouseEventArgs args)
        {
           
        }

        /// <summary>
        /// Cancel and Back are tested first, so they act whichever radio button is checked; then
        /// Force wins over Try, and with neither checked the wizard is cancelled.
        /// </summary>
        private void NextPage(object sender, EventArgs e)
        {
            NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;

					if (sender.Equals(this.Cancel))
					{
						data.CommonUtils.CancelWizard();
						return;
					}
					if (sender.Equals(this.Back))
					{
						data.CommonUtils.NavigateBack();
						return;
					}
				
            if ((bool) this.ForceBtn.IsChecked)
            {
                // A nonzero value means a digital TV is reported, so forcing sets up digital
                // output and goes to the HD page, or in automatic mode to the countdown.
                if (data.TvObj.IsDigitalTVConnected != 0)
                {
                    // Digital setup always runs SetTvControlTo(4), Init and SaveCurrentConfig in
                    // this order, here and in both Try branches.
                    data.TvObj.SetTvControlTo(4);
                    data.TvObj.Init();
                    uint DeviceType = data.TvObj.TvType;
                    data.TvObj.SaveCurrentConfig();
                    if (data.automatic == false)
                    {
                        window.Navigate(new Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                        return;
                    }
                    // In automatic mode the configuration is applied at once, as for Try below.
                    data.CommonUtils.SetConfig(true);
                    // Both properties are set before Navigate, so they are in place when
                    // Timer.Xaml loads; SizingPage.Xaml is recorded as next and
                    // ConfigSelection.xaml as current.
                    System.Windows.Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                    System.Windows.Application.Current.Properties["CurrentPage"] = "ConfigSelection.xaml";
                    window.Navigate(new Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
                else
                {
                    window.Navigate(new Uri("ConnectorSelectionPage.Xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
            }
            else if (this.TryBtn.IsChecked == true)
            {
                // Both values zero re-shows this page through a fresh navigation, leaving the user
                // on NoTv with Try checked again.
                if ((data.TvObj.TvType == 0) && (data.TvObj.IsDigitalTVConnected == 0))
                {
                    window.Navigate(new Uri("NoTv.Xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
                else
                {
                    if (data.automatic == false)
                    {
                        // The manual path copies TvObj.TvType into data.TvType, then chooses: a
                        // digital TV gets setup and HDTVPage, TvType 1 goes to SDTVPage, and any
                        // other type goes to HDTVPage. For example TvType 1 with no digital TV
                        // gives SDTVPage, while TvType 2 gives HDTVPage.
                        data.TvType = data.TvObj.TvType;

                        if (data.TvObj.IsDigitalTVConnected != 0)
                        {
                            data.TvObj.SetTvControlTo(4);
                            data.TvObj.Init();
                            uint DeviceType = data.TvObj.TvType;
                            data.TvObj.SaveCurrentConfig();
                            window.Navigate(new Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                        }
                        else if (data.TvObj.TvType == 1)
                        {
                            window.Navigate(new Uri("SDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            window.Navigate(new Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                        }

                        return;
                    }
                    else
                    {
                        // Automatic mode skips the HD and SD pages: digital setup runs only when a
                        // digital TV is reported, SetConfig(true) runs in either case, and unlike
                        // the manual path data.TvType is not updated.
                        uint DeviceType;
                        if (data.TvObj.IsDigitalTVConnected != 0)
                        {
                            data.TvObj.SetTvControlTo(4);
                            data.TvObj.Init();
                            DeviceType = data.TvObj.TvType;
                            data.TvObj.SaveCurrentConfig();
                        }
                        data.CommonUtils.SetConfig(true);
                        System.Windows.Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                        System.Windows.Application.Current.Properties["CurrentPage"] = "ConfigSelection.xaml";
                        window.Navigate(new Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
                        return;
                    }
                }
            }
            else
                data.CommonUtils.CancelWizard();
            return;
        }

       private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= (Loaded);
            // The cast requires the main window to be a NavigationWindow; setting
            // ShowsNavigationUI to false hides its built-in navigation bar, leaving the page's
            // Back button for going back.
            NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;

            if (window != null)
                window.ShowsNavigationUI = false;

        }


        //layouts are different in LTR and RTL. Therefore L and R are imp
        void Main_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab from Cancel, Left from TryBtn and Right from Cancel each jump directly and
            // return, wrapping between TryBtn and Cancel in both directions.
            if (Cancel.IsFocused && e.Key == Key.Tab)
            {
                TryBtn.Focus();
                e.Handled = true;
                return;
            }
            FocusNavigationDirection direction = FocusNavigationDirection.Next;
            switch (e.Key)
            {
                case Key.Left:
                    if (TryBtn.IsFocused)
                    {
                        Cancel.Focus();
                        e.Handled = true;
                        return;
                    }
                    direction = FocusNavigationDirection.Previous;
                    e.Handled = true;
                    break;
                case Key.Right:
                    if (Cancel.IsFocused)
                    {
                        TryBtn.Focus();
                        e.Handled = true;
                        return;
                    }
                    direction = FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;
                // Down walks TryBtn, ForceBtn, Next, and from any other control returns to TryBtn,
                // checking each radio button it lands on so the checked choice follows focus.
                case Key.Down:
                    if (ForceBtn.IsFocused)
                    {
                        Next.Focus();
                        e.Handled = true;
                    }
                    else if (TryBtn.IsFocused)
                    {
                        ForceBtn.Focus();
                        ForceBtn.IsChecked = true;//to make actions on focus changes similar to previous behavior when selecting keyboard changes to force radiobtn was done
                        e.Handled = true;
                    }
                    else
                    {
                        TryBtn.Focus();
                        TryBtn.IsChecked = true;
                        e.Handled = true;
                        return;
                    }
                    return;
                // Up goes from ForceBtn to TryBtn and from any control outside the radio pair to
                // ForceBtn, checking the one it lands on; from TryBtn it reaches the last branch
                // and goes to Next.
                case Key.Up:
                    if (ForceBtn.IsFocused)
                    {
                        TryBtn.Focus();
                        TryBtn.IsChecked = true;
                        e.Handled = true;
                    }
                    else if ((!ForceBtn.IsFocused) && (!TryBtn.IsFocused))
                    {
                        ForceBtn.Focus();
                        ForceBtn.IsChecked = true;//to make actions on focus changes similar to previous behavior when selecting keyboard changes to force radiobtn was done
                        e.Handled = true;
                    }
                    else if (ForceBtn.IsFocused)
                    {
                        Next.Focus();
                        e.Handled = true;
                    }
                    else
                    {
                        Next.Focus();
                        e.Handled = true;
                    }
                    return;
                // Return checks the focused radio button and moves to Next without pressing it; on
                // any other control the key is only swallowed.
                case Key.Return:
                    if (ForceBtn.IsFocused)
                    {
                        ForceBtn.IsChecked = true;//to make actions on focus changes similar to previous behavior when selecting keyboard changes to force radiobtn was done
                        Next.Focus();
                        e.Handled = true;
                    }
                    else if(TryBtn.IsFocused)
                    {
                        TryBtn.IsChecked = true;//to make actions on focus changes similar to previous behavior when selecting keyboard changes to force radiobtn was done
                        Next.Focus();
                        e.Handled = true;
                    }
                    e.Handled = true;
                    return;
            }

            // Only Left and Right reach here. MoveFocus starts from the element it is called on,
            // so Right on TryBtn moves on from ForceBtn, stepping past the radio pair; Left or
            // Right on ForceBtn, or on a control not listed, sends focus to TryBtn without
            // checking it.
            TraversalRequest request = new TraversalRequest(direction);
            request.Wrapped = true;
            if (e.Handled == true)
            {
                if (TryBtn.IsFocused) ForceBtn.MoveFocus(request);
                else if (Back.IsFocused) Back.MoveFocus(request);
                else if (Next.IsFocused) Next.MoveFocus(request);
                else if (Cancel.IsFocused) Cancel.MoveFocus(request);

                else TryBtn.Focus(); //in a perfect world this wouldnt be required
                e.Handled = true;
            }
        }
    }
}
