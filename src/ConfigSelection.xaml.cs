/*
 * Drives the wizard page where the user picks automatic or manual setup. Init localizes every
 * label from data.LocRM, settles the shared flow direction, reads TvType and IsDigitalTVConnected
 * from data.TvObj into the shared data object, and records this page in data.PageList. NextPage
 * copies the radio choice into data.automatic and picks the next page from data.demoMode,
 * data.Forced, TvType, Digital and DigitalSelected. Main_KeyDown replaces the default arrow and
 * Return handling so the two radio buttons and three command buttons form a loop, and moving onto
 * a radio button also checks it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows;
using System.Xml;
using System.Windows.Input;
namespace TVWizard10ft
{
    public partial class ConfigSelection : Grid
    {
        private void Init(object sender, EventArgs args)
        {
            // Only an exact resource value of "RightToLeft" selects right-to-left; any other
            // value, a missing entry or a lookup that throws leaves the wizard left-to-right.
            try
            {
                if (data.LocRM.GetString("FlowDirection", data.culture_Info) != "RightToLeft")
                {
                    data.FlowDirection = FlowDirection.LeftToRight;
                }
                else
                {
                    data.FlowDirection = FlowDirection.RightToLeft;
                }
            }
            catch (Exception)
            {
                data.FlowDirection = FlowDirection.LeftToRight;
            }
           
            
            ConfigSel_Title.Text = data.LocRM.GetString("ConfigSel_Title", data.culture_Info);
            ConfigSel_Body.Text = data.LocRM.GetString("ConfigSel_Body", data.culture_Info);
            AutoRadioBtn.Content = data.LocRM.GetString("AutoRadioBtn", data.culture_Info);
            ConfigSel_AutoDesc.Text = data.LocRM.GetString("ConfigSel_AutoDesc", data.culture_Info);
            ManualRadioBtn.Content = data.LocRM.GetString("ManualRadioBtn", data.culture_Info);
            ConfigSel_ManDesc.Text = data.LocRM.GetString("ConfigSel_ManDesc", data.culture_Info);
            Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Back.Content = data.LocRM.GetString("Back", data.culture_Info);
            
            // Applied after data.FlowDirection is settled, so this page matches the direction that
            // later pages read from the same field.
            FlowDirection = data.FlowDirection;
            data.Digital = 0;
            data.TvType = data.TvObj.TvType;

            data.Digital = data.TvObj.IsDigitalTVConnected;
            // When TvType reads 0 but a nonzero Digital value is reported, the TV object is
            // switched with SetTvControlTo(4), reinitialized and saved, and DigitalSelected is
            // set. data.TvType stays 0 here, so unless demo mode or the forced manual branch
            // applies, NextPage skips both the DigitalAnalog and NoTv branches for this case and,
            // in manual mode, lands on HDTVPage.
            if( data.TvType == 0 && data.Digital != 0 )
            {
                data.TvObj.SetTvControlTo(4);
                data.TvObj.Init();
                var currentType = data.TvObj.TvType;
                data.TvObj.SaveCurrentConfig();
                data.DigitalSelected = true;
            }
            try
            {
                // ToString on this Grid yields its type name; everything after the first dot is
                // kept and ".Xaml" is appended, so "TVWizard10ft.ConfigSelection" becomes
                // "ConfigSelection.Xaml".
                string otherPageName = this.ToString();
                otherPageName = otherPageName.Substring(otherPageName.IndexOf('.') + 1, otherPageName.Length - (otherPageName.IndexOf('.') + 1));
                otherPageName += ".Xaml";
                // The name is added only when it differs from the last entry, so returning to this
                // page does not stack duplicates. If reading the last entry throws, as indexing -1
                // on an empty list would, the catch skips the add.
                if( (string)data.PageList[data.PageList.Count-1] != otherPageName )
                    data.PageList.Add(otherPageName);
            }
            catch( Exception )
            { 
            }
            // LoadCompleted is an application-wide event; Loaded removes its handler once this
            // page's load completes.
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(Loaded);
            data.formatByCountry = true;
            XmlDocument check = new XmlDocument();
            check.XmlResolver = null;

            try
            {
                string AppPF = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                check.Load(AppPF + "\\Intel\\TVWiz10f\\Custom.xml");
            }
            catch (Exception)
            {
            }
            // Automatic is the default choice, so pressing Next without touching the radios takes
            // the automatic branch of NextPage.
            this.AutoRadioBtn.IsChecked = true;
            this.Next.Focus();
            this.KeyDown += new KeyEventHandler(Main_KeyDown);
        }

        /// <summary>
        /// Handles Next, Back and Cancel. The radio state is copied into data.automatic before the
        /// Back and Cancel checks, so even leaving by Back records the current choice. The
        /// remaining checks run in priority order, and the first match navigates and returns.
        /// </summary>
        private void NextPage(object sender, EventArgs e)
        {
            NavigationWindow navi = (NavigationWindow)Application.Current.MainWindow;
            if ((bool)this.AutoRadioBtn.IsChecked)
                    data.automatic = true;
            else
                data.automatic = false;
            if (sender.Equals(Back))
            {
                data.CommonUtils.NavigateBack();
                return;
            }
            if (sender.Equals(Cancel))
            {
                data.CommonUtils.CancelWizard();
                return;
            }
            if (data.demoMode)
            {
                navi.Navigate(new System.Uri("DigitalAnalog.Xaml", UriKind.RelativeOrAbsolute));
                return;
            }
            // When the TV type is known and a digital connection is reported, the user is asked to
            // choose digital or analog first.
            if (data.TvType != 0 && data.Digital != 0)
            {
                navi.Navigate(new System.Uri("DigitalAnalog.Xaml", UriKind.RelativeOrAbsolute));
                return;
            }
            // In forced mode a manual choice bypasses the type pages; a forced automatic choice
            // falls through to the checks below.
            if (data.Forced)
            {
                if ((bool)this.ManualRadioBtn.IsChecked)
                {
                    navi.Navigate(new System.Uri("ConnectorSelectionPage.Xaml", UriKind.RelativeOrAbsolute));
                    return;
                }
            }
            if ((data.TvType == 0) && (data.Digital == 0))
            {
                navi.Navigate(new System.Uri("NoTv.Xaml", UriKind.RelativeOrAbsolute));
                return;
            }
            else if (!data.automatic)
            {
                // On the manual route, type 1 goes to the SD page unless a digital connection
                // exists and was selected; every other case goes to the HD page.
                if (data.TvType == 1 && (data.Digital == 0 || ! data.DigitalSelected ))
                {
                    navi.Navigate(new System.Uri("SDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    navi.Navigate(new System.Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                }
            }
            else
            {
                // On the automatic route the config is applied first, then the Timer page is
                // shown, with SizingPage and this page's name stored in
                // Application.Current.Properties under NextPage and CurrentPage.
                data.CommonUtils.SetConfig(true);
                Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                Application.Current.Properties["CurrentPage"] = "ConfigSelection.xaml";
                navi.Navigate(new System.Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Runs on the first application-wide LoadCompleted after Init subscribes. A freshly built
        /// delegate still unsubscribes, because delegates over the same method and target compare
        /// equal.
        /// </summary>
        private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(Loaded);
            Application.Current.MainWindow.Title = "Intel TV Configuration Wizard - Selection";
        }
        /// <summary>
        /// Replaces the default focus movement: Left and Right step through the controls with
        /// wrapping, Up and Down cycle among the radios and Next, and Return selects the focused
        /// radio. Focusing a radio through these keys also checks it, so arrow movement changes the
        /// selection.
        /// </summary>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab from Cancel wraps back to AutoRadioBtn.
            if (this.Cancel.IsFocused && e.Key == Key.Tab)
            {
                this.AutoRadioBtn.Focus();
                e.Handled = true;
                return;
            }
            FocusNavigationDirection focusDirection = FocusNavigationDirection.Next;
            switch (e.Key)
            {
                case Key.Left:
                    {
                        // Left from the first radio wraps to Cancel, the mirror of Tab and Right
                        // from Cancel.
                        if (this.AutoRadioBtn.IsFocused)
                        {
                            this.Cancel.Focus();
                            e.Handled = true;
                            return;
                        }
                       
                        focusDirection = FocusNavigationDirection.Previous;
                        e.Handled = true;
                    }
                    break;

                case Key.Right:
                    {
                        if (this.Cancel.IsFocused)
                        {
                            this.AutoRadioBtn.Focus();
                            this.AutoRadioBtn.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                        focusDirection = FocusNavigationDirection.Next;
                        e.Handled = true;
                    }
                    break;

                case Key.Down:
                    {
                        // Down cycles from Auto to Manual to Next and back to Auto; from any
                        // control other than the two radios it lands on Auto.
                        if (this.ManualRadioBtn.IsFocused)
                        {
                            this.Next.Focus();
                            e.Handled = true;
                            return;
                        }
                        else if (AutoRadioBtn.IsFocused)
                        {
                            this.ManualRadioBtn.Focus();
                            this.ManualRadioBtn.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            this.AutoRadioBtn.Focus();
                            this.AutoRadioBtn.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                    }

                case Key.Up:
                    {
                        // Up runs the same cycle in reverse: Manual to Auto, Auto to Next, and any
                        // non-radio control to Manual.
                        if (this.ManualRadioBtn.IsFocused)
                        {
                            this.AutoRadioBtn.Focus();
                            this.AutoRadioBtn.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                        else if (!this.ManualRadioBtn.IsFocused && !this.AutoRadioBtn.IsFocused)
                        {
                            this.ManualRadioBtn.Focus();
                            this.ManualRadioBtn.IsChecked = true;
                            e.Handled = true;
                            return;
                        }
                        else if (this.AutoRadioBtn.IsFocused)
                        {
                            this.Next.Focus();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            this.Next.Focus();
                            e.Handled = true;
                        }
                        return;
                    }

                case Key.Return:
                    {
                        // Return confirms the focused radio and moves focus to Next without
                        // navigating.
                        if (this.ManualRadioBtn.IsFocused)
                        {
                            this.ManualRadioBtn.IsChecked = true;
                        }
                        else if (this.AutoRadioBtn.IsFocused)
                        {
                            this.AutoRadioBtn.IsChecked = true;
                        }
                        this.Next.Focus();
                        e.Handled = true;
                        return;
                    }
            }
            // Only Left and Right reach here with Handled set, because every other handled key has
            // already returned. The traversal wraps at the ends; if Manual or an unlisted element
            // has focus, focus is put on Manual instead of moved.
            TraversalRequest request = new TraversalRequest(focusDirection);
            request.Wrapped = true;
            if (e.Handled == true)
            {
                if (AutoRadioBtn.IsFocused)
                    AutoRadioBtn.MoveFocus(request);
                else if (Back.IsFocused)
                    Back.MoveFocus(request);
                else if (Next.IsFocused)
                    Next.MoveFocus(request);
                else if (Cancel.IsFocused)
                    Cancel.MoveFocus(request);
                else
                    ManualRadioBtn.Focus();
                e.Handled = true;
            }
        }
   }
}
