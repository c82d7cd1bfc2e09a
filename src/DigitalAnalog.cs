/*
 * Drives the wizard page that asks whether a digital or analog connection is used. Init localizes
 * its labels, appends this page's name to data.PageList, checks the digital radio by default and
 * hooks up keyboard handling. On Next, NextPage switches the shared data.TvObj with
 * SetTvControlTo(4) for digital or (1) for analog, reinitializes and saves it, records
 * DigitalSelected, and navigates by demo mode, data.automatic and data.TvType. DigitalAnalogChange
 * swaps the image docks to match the selected radio, and Main_KeyDown supplies arrow and Return
 * navigation.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows;
namespace TVWizard10ft
{
    public partial class DigitalAnalog : Grid
    {
        private void Init(object sender, EventArgs args)
        {
            Title_P1.Text = data.LocRM.GetString("DigiAna_Title_P1", data.culture_Info);
            TextBlock_3.Text = data.LocRM.GetString("DigiAna_TextBlock_3", data.culture_Info);
            TextBlock_1.Text = data.LocRM.GetString("DigiAna_TextBlock_1", data.culture_Info);
            TextBlock_2.Text = data.LocRM.GetString("DigiAna_TextBlock_2", data.culture_Info);
            DigitalRadio.Content = data.LocRM.GetString("DigitalTV", data.culture_Info);
            AnalogRadio.Content = data.LocRM.GetString("AnalogTV", data.culture_Info);
            Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Back.Content = data.LocRM.GetString("Back", data.culture_Info);
            // The type name minus its namespace, plus ".Xaml", gives "DigitalAnalog.Xaml". Unlike
            // in ConfigSelection, the name is appended with no duplicate check, so each Init adds
            // another entry.
            String otherPageName = this.ToString();
            otherPageName = otherPageName.Substring(otherPageName.IndexOf('.') + 1, otherPageName.Length - (otherPageName.IndexOf('.') + 1));
            otherPageName += ".Xaml";
            data.PageList.Add(otherPageName);
            FlowDirection = data.FlowDirection;
            // Loaded unsubscribes itself from this application-wide event once the first load
            // completes.
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(Loaded);
            this.Next.Focus();
            this.KeyDown += new KeyEventHandler(Main_KeyDown);
            this.DigitalRadio.IsChecked = true;
        }


        private void OnMouseEnter(Object sender, MouseEventArgs args)
        {
        }

        private void NextPage(object sender, EventArgs e)
        {
            NavigationWindow navi = (NavigationWindow)Application.Current.MainWindow;
            if (sender.Equals(Next))
            {
                // Demo mode still applies and saves the selection, but it routes only to HDTVPage
                // for digital or NoTv for analog and ignores data.automatic.
                if (data.demoMode)
                {
                    if( (bool)DigitalRadio.IsChecked ) {
                        data.TvObj.SetTvControlTo(4);
                        data.DigitalSelected = true ;
                        navi.Navigate(new System.Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        data.TvObj.SetTvControlTo(1);
                        data.DigitalSelected = false ;
                        navi.Navigate(new System.Uri("NoTv.Xaml", UriKind.RelativeOrAbsolute));
                    }
                    data.TvObj.Init();
                    var demoType = data.TvObj.TvType;
                    data.TvObj.SaveCurrentConfig();
                    return;
                }
                if ((bool)this.DigitalRadio.IsChecked)
                {
                    data.TvObj.SetTvControlTo(4);
                    data.DigitalSelected = true;
                }
                else
                {
                    data.TvObj.SetTvControlTo(1);
                    data.DigitalSelected = false; 
                }

                
                // On both the digital and the analog path, the TV object is reinitialized and
                // saved in its new mode before any navigation.
                data.TvObj.Init();
                var currentType = data.TvObj.TvType;
                data.TvObj.SaveCurrentConfig();
                // Automatic mode applies the config and goes to the Timer page with SizingPage
                // stored as the next page. Manual mode sends type 1 to SDTVPage when no digital
                // connection is reported or analog was chosen, and otherwise to HDTVPage.
                // data.TvType is not refreshed here after Init, so the test uses the value already
                // held.
                if (data.automatic)
                {
                    data.CommonUtils.SetConfig(true);
                    Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                    Application.Current.Properties["CurrentPage"] = "DigitalAnalog.Xaml";
                    navi.Navigate(new System.Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
                }
                else
                    if (data.TvType == 1 && (data.Digital == 0 || (bool)!DigitalRadio.IsChecked))
                    {
                        navi.Navigate(new System.Uri("SDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                    }
                    else
                        navi.Navigate(new System.Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));

            }
            // Back and Cancel are checked separately after the Next block; a sender matches at
            // most one button, so only one branch runs.
            if (sender.Equals(Back))
            {
                data.CommonUtils.NavigateBack();
            }
            if (sender.Equals(Cancel))
            {
                data.CommonUtils.CancelWizard();
            }
        }

        private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(Loaded);
            Application.Current.MainWindow.Title = "Intel TV Configuration Wizard - Selection";
        }

        /// <summary>
        /// Digital images show only while the digital radio is checked and Dock1 is visible; in
        /// every other case, including a hidden Dock1, the analog images show.
        /// </summary>
        private void DigitalAnalogChange(object sender, RoutedEventArgs e)
        {
            //if DigitalRadio is checked
            if (DigitalRadio.IsChecked == true && Dock1.Visibility == Visibility.Visible)
            {
                DockImages.Visibility = Visibility.Visible;
                DockImagesAnalog.Visibility = Visibility.Hidden;
            }
            else
            {
                DockImages.Visibility = Visibility.Hidden;
                DockImagesAnalog.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Tab or Right from Cancel wraps to the digital radio. Left and Right otherwise step
        /// through the controls, while Up and Down move among the radios and Next.
        /// </summary>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            if (Cancel.IsFocused)
            {
                if (e.Key == Key.Tab || e.Key == Key.Right)
                {
                    this.DigitalRadio.Focus();
                    e.Handled = true;
                    return;
                }
            }
            FocusNavigationDirection focusDirection = FocusNavigationDirection.Next;
            switch (e.Key)
            {
                case Key.Left:
                    focusDirection = FocusNavigationDirection.Previous;
                    e.Handled = true;
                    break;

                case Key.Right:
                    focusDirection = FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;

                case Key.Down:
                    {
                        // Down runs from Digital to Analog (checking it) to Next; from Back, Next
                        // or Cancel it returns to Digital without checking it.
                        if (this.AnalogRadio.IsFocused)
                        {
                            Next.Focus();
                            e.Handled = true;
                            return;
                        }
                        if (this.Cancel.IsFocused || this.Next.IsFocused || this.Back.IsFocused)
                        {
                            this.DigitalRadio.Focus();
                            e.Handled = true;
                            return;
                        }
                        this.AnalogRadio.Focus();
                        this.AnalogRadio.IsChecked = true;
                        e.Handled = true;
                        return;
                    }

                case Key.Up:
                    {
                        // Up runs from Analog to Digital (checking it) to Next; from any other
                        // control it lands on Analog and checks it.
                        if (this.AnalogRadio.IsFocused)
                        {
                            this.DigitalRadio.Focus();
                            this.DigitalRadio.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                        if (this.DigitalRadio.IsFocused)
                        {
                            this.Next.Focus();
                            e.Handled = true;
                            return;
                        }
                        this.AnalogRadio.Focus();
                        this.AnalogRadio.IsChecked = true;
                        e.Handled = true;
                        return;
                    }
                case Key.Return:
                    {
                        // Return from either radio moves focus to Next; from any other control it
                        // is swallowed with no effect.
                        if (this.DigitalRadio.IsFocused)
                        {
                            this.Next.Focus();
                        }
                        else if (AnalogRadio.IsFocused)
                        {
                            this.Next.Focus();
                        }
                        e.Handled = true;
                        return;
                    }
            }
            // Left and Right move focus with wrapping only from Back, Next or Cancel; with a radio
            // focused they are marked handled but focus stays put.
            TraversalRequest request = new TraversalRequest(focusDirection);
            request.Wrapped = true;
            if (e.Handled == true)
            {
                if (Back.IsFocused)
                    Back.MoveFocus(request);
                else if (Next.IsFocused)
                    Next.MoveFocus(request);
                else if (Cancel.IsFocused)
                    Cancel.MoveFocus(request);
                e.Handled = true;
            }
        }
    }
}
