/*
 * Builds the wizard page where the user picks how the TV is wired: S-Video, Composite, Component,
 * SCART or D-connector. Init sets the localized text and records the page in data.PageList. It
 * then lets Custom.xml hide or relabel each connector and preselects a button from data.ConType.
 * ConnSel turns the checked radio button into a connector code in data.ConType and shows the
 * matching large picture. NextPage hands that code to data.TvObj and moves on to the HDTV or SDTV
 * page, while Main_KeyDown gives the arrow keys and Return a remote-style path through the
 * buttons.
 */
using System;
using System.Text;

using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Navigation;
using System.Windows;
using System.Xml;
using System.Windows.Shapes;
namespace TVWizard10ft
{
    /// <summary>
    /// ConnectorSelection
    /// </summary>
    /// 

    public partial class ConnectorSelectionPage : System.Windows.Controls.Grid
    {
        private void Init(object sender, EventArgs args) 
        {
            // Labels come from the resource manager for the chosen culture; the Custom.xml pass
            // below can overwrite the five connector labels set here.
            Title_P1.Text = data.LocRM.GetString("Title_P1", data.culture_Info);
            TextBlock_5.Text = data.LocRM.GetString("TextBlock_5", data.culture_Info);
            SVideo.Content = data.LocRM.GetString("SVideo", data.culture_Info);
            Component.Content = data.LocRM.GetString("Component", data.culture_Info);
            Composite.Content = data.LocRM.GetString("Composite", data.culture_Info);
            Scart.Content = data.LocRM.GetString("Scart", data.culture_Info); 
            Dconnector.Content = data.LocRM.GetString("Dconnector", data.culture_Info);
            Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Back.Content = data.LocRM.GetString("Back", data.culture_Info);
            // Uses the wizard-wide layout direction, so right-to-left cultures get a mirrored
            // page.
            this.FlowDirection = data.FlowDirection;
            String theId = this.ToString();

            // Keeps what follows the first dot and adds .Xaml; for a ToString of
            // "TVWizard10ft.ConnectorSelectionPage" this gives "ConnectorSelectionPage.Xaml".
            // Unlike HDTVPage, this page adds its id without checking whether it is already the
            // last entry.
            theId = theId.Substring(theId.IndexOf('.') + 1, theId.Length - (theId.IndexOf('.') + 1)) + ".Xaml";
            data.PageList.Add(theId);

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that Custom.xml
            // refers to.
            doc.XmlResolver = null;

            // Loaded hides the NavigationWindow's own navigation bar once the page has finished
            // loading, and then removes itself.
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(this.Loaded);

            // The outer try covers the load itself: if Custom.xml is missing or is not well-formed
            // XML, none of the five connector settings below is applied and every connector keeps
            // its localized label.
            try
            {
                String Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                doc.Load(Path + "\\Intel\\TVWiz10f\\Custom.xml");

                try
                {
                    // Only the first Svideo element counts. The text "no" collapses the whole
                    // S-Video panel, and any other text replaces the button label. With no
                    // element, the button stays as set above. Each connector has its own try, so
                    // one failing entry does not stop the rest.
                    XmlNodeList list = doc.GetElementsByTagName("Svideo");
                    if (list.Count != 0)
                    {
                        if (list.Item(0).InnerText == "no")
                        {
                            SVPanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            SVideo.Content = list.Item(0).InnerText;
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    XmlNodeList list = doc.GetElementsByTagName("Composite");
                    if (list.Count != 0)
                    {
                        if (list.Item(0).InnerText == "no")
                        {
                            CompositePanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Composite.Content = list.Item(0).InnerText;
                        }
                    }
                }
                catch (Exception) { }

                try
                {
                    XmlNodeList list = doc.GetElementsByTagName("Component");
                    if (list.Count != 0)
                    {
                        if (list.Item(0).InnerText == "no")
                        {
                            ComponentPanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Component.Content = list.Item(0).InnerText;
                        }
                    }
                }
                catch (Exception) { }

                try
                {
                    // Tag names are matched case-sensitively, so this lookup needs "SCART" and the
                    // one below needs "DConnector", spelled differently from the button names.
                    XmlNodeList list = doc.GetElementsByTagName("SCART");
                    if (list.Count != 0)
                    {
                        if (list.Item(0).InnerText == "no")
                        {
                            ScartPanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Scart.Content = list.Item(0).InnerText;
                        }
                    }
                }
                catch (Exception) { }

                try
                {
                    XmlNodeList list = doc.GetElementsByTagName("DConnector");
                    if (list.Count != 0)
                    {
                        if (list.Item(0).InnerText == "no")
                        {
                            DConnectorPanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Dconnector.Content = list.Item(0).InnerText;
                        }
                    }
                }
                catch (Exception) { }
            }
            catch (Exception) { }

            this.KeyDown += new KeyEventHandler(this.Main_KeyDown);
            // Restores the selection from an earlier visit. ConnSel stores 1 for both S-Video and
            // SCART and 32 for both Component and D-connector, so code 1 checks S-Video and 32
            // checks Component. Any other value leaves every button unchecked.
            if (data.ConType == 1u)
            {
                SVideo.IsChecked = true;
            }
            else if (data.ConType == 4u)
            {
                Composite.IsChecked = true;
            }
            else if (data.ConType == 32u)
            {
                Component.IsChecked = true;
            }
            // Focus starts on Next, the same element the traversal block at the end of
            // Main_KeyDown falls back to.
            Next.Focus();
                
                
        }

        //Key handler for all buttons. Same function for all because of context sensitivity
        private void Main_KeyDown(
            object sender,
            System.Windows.Input.KeyEventArgs e)
        {
            // Tab from Cancel wraps round to the first connector instead of going on past the
            // page's buttons.
            if (Cancel.IsFocused)
                if (e.Key == System.Windows.Input.Key.Tab)
                {
                    SVideo.Focus();
                    e.Handled = true;
                    return;
                }        
            // Set the FocusNavigationDirection based on the KeyEventArgs.
            System.Windows.Input.FocusNavigationDirection focusDirection =
                System.Windows.Input.FocusNavigationDirection.Next;

            // Left and Right only pick a direction and mark the key handled, so that the traversal
            // block at the end moves the focus. Any key not listed falls through unhandled and
            // keeps its normal behaviour.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Left:
                    focusDirection = System.Windows.Input.FocusNavigationDirection.Previous;
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Right:
                    focusDirection = System.Windows.Input.FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;
                // Down walks the list in the order S-Video, Component, Composite, Scart,
                // D-connector, then Back. It checks each radio button as it lands on it, so the
                // selection follows the focus the way it would on a remote. A button in a panel
                // that Custom.xml has collapsed cannot take focus, so it is not checked either.
                case System.Windows.Input.Key.Down:
                    if (SVideo.IsFocused) 
                    { 
                        if (Component.Focus())
                            Component.IsChecked = true;
                    }
                    else if (Component.IsFocused) 
                    { 
                        if (Composite.Focus())
                            Composite.IsChecked = true;
                    }
                    else if (Composite.IsFocused) 
                    { 
                        if (Scart.Focus())
                            Scart.IsChecked = true;
                    }
                    else if (Dconnector.IsFocused) 
                    { 
                        // D-connector is the last radio button, so Down from it moves to Back
                        // without changing the selection. Down while Back, Next or Cancel has
                        // focus does nothing but is still marked handled.
                        Back.Focus(); 
                    }
                    else if (Scart.IsFocused) 
                    { 
                        if (Dconnector.Focus())
                            Dconnector.IsChecked = true;
                    }
                    e.Handled = true;
                    return;
                case System.Windows.Input.Key.Return:
                    // Return checks whichever connector has focus and then moves focus to Next. It
                    // is marked handled even when a bottom button has focus.
                    if (SVideo.IsFocused) 
                    { 
                        SVideo.IsChecked = true;  
                    }
                    else if (Component.IsFocused) 
                    { 
                        Component.IsChecked = true; 
                    }
                    else if (Composite.IsFocused) 
                    { 
                        Composite.IsChecked = true;  
                    }
                    else if (Scart.IsFocused) 
                    { 
                        Scart.IsChecked = true;  
                    }
                    else if (Dconnector.IsFocused) 
                    { 
                        Dconnector.IsChecked = true;  
                    }
                    e.Handled = true;
                    Next.Focus();
                    return;
                case System.Windows.Input.Key.Up:
                    // Up from any of the bottom buttons jumps back to Scart and selects it, unless
                    // Custom.xml has collapsed its panel.
                    if ((Back.IsFocused) || (Next.IsFocused) || (Cancel.IsFocused))
                    {
                        if (Scart.Focus())
                            Scart.IsChecked = true;
                        e.Handled = true;
                        return;
                    }
                    else if (SVideo.IsFocused) 
                    { 
                        // Up from S-Video, the top of the list, wraps to Cancel.
                        Cancel.Focus();  
                    }
                    else if (Component.IsFocused) 
                    { 
                        if (SVideo.Focus())
                            SVideo.IsChecked = true;
                    }
                    else if (Composite.IsFocused) 
                    { 
                        if (Component.Focus())
                            Component.IsChecked = true;
                    }
                    else if (Scart.IsFocused) 
                    { 
                        if (Composite.Focus())
                            Composite.IsChecked = true;
                    }
                    else if (Dconnector.IsFocused) 
                    { 
                        if (Scart.Focus())
                            Scart.IsChecked = true;
                    }
                    e.Handled = true;
                    return;
                default:
                    break;
            }

            // Create a TraversalRequest to handle button focus traversals.
            System.Windows.Input.TraversalRequest tRequest =
                new System.Windows.Input.TraversalRequest(focusDirection);
            // Wrapped lets traversal go from the last focusable element back to the first, and the
            // other way.
            tRequest.Wrapped = true;

            // MoveFocus to Navigate Buttons.
            if (e.Handled == true)
            {
                // Only Left and Right reach this point handled. From Cancel they always go to
                // Next, and from Back or Next they move in the chosen direction. From a radio
                // button they jump to Next and leave the connector choice as it is.
                if (Cancel.IsFocused) 
                { 
                    Next.Focus(); 
                    return; 
                }
                else if (Back.IsFocused) 
                { 
                    Back.MoveFocus(tRequest); 
                    return; 
                }
                else if (Next.IsFocused) 
                { 
                    Next.MoveFocus(tRequest);
                    return;
                }
                else 
                { 
                    Next.Focus(); 
                    return; 
                }
                
            }
            
        }

        void OnMouseEnter(object sender, MouseEventArgs args)
        {
                
        }

        /// <summary>
        /// Hides all five large pictures first, so that exactly one is visible afterwards. The
        /// final else also runs when no button is checked, and then yields code 32 and the
        /// D-connector picture.
        /// </summary>
        void ConnSel(object sender, RoutedEventArgs e)
        {
            CompositeBig.Visibility = Visibility.Collapsed;
            ComponentBig.Visibility = Visibility.Collapsed;
            ScartBig.Visibility = Visibility.Collapsed;
            SvideoBig.Visibility = Visibility.Collapsed;
            DconnectorBig.Visibility = Visibility.Collapsed;
            if (SVideo.IsChecked == true) 
            { 
                data.ConType = 1u;
                SvideoBig.Visibility = Visibility.Visible;
            }
            else if (Composite.IsChecked == true) 
            { 
                data.ConType = 4u;
                CompositeBig.Visibility = Visibility.Visible;
            }
            else if (Component.IsChecked == true)
            {
                data.ConType = 32u;
                ComponentBig.Visibility = Visibility.Visible;
            }
            else if (Scart.IsChecked == true) 
            { 
                // SCART shares code 1 with S-Video and D-connector shares 32 with Component, so
                // only the picture tells them apart; NextPage chooses between the HD and SD pages
                // from the code alone.
                data.ConType = 1u;
                ScartBig.Visibility = Visibility.Visible;
            }
            else 
            { 
                data.ConType = 32u;
                DconnectorBig.Visibility = Visibility.Visible;
            }
        }

        void NextPage(object sender, EventArgs e)
        {
            NavigationWindow Host = (NavigationWindow)Application.Current.MainWindow;
            if (sender.Equals(Next))
            {
                    // The connector code is sent to the TV object, which is then reinitialised
                    // before its result is read. If ActiveTVConnector comes back 0, the wizard
                    // stays on this page.
                    data.TvObj.SetTvConnector(data.ConType);
                    data.TvObj.Init();
                if (data.TvObj.ActiveTVConnector == 0u)
                    return;
                // Code 32 (Component or D-connector) leads to the HD format page; codes 1 and 4
                // lead to the SD page.
                if (data.ConType == 32u)
                    Host.Navigate(new System.Uri("HDTVPage.Xaml", UriKind.RelativeOrAbsolute));
                else
                    Host.Navigate(new System.Uri("SDTVPage.Xaml", UriKind.RelativeOrAbsolute));
            
            }
            
            
            else
            {           
                // Any sender that is neither Next nor Back is treated as Cancel.
                if (sender.Equals(Back))
                {
                    data.CommonUtils.NavigateBack();
                }
                else //Cancel
                {
                    data.CommonUtils.CancelWizard();
                }
            }
        }
        void Loaded(object sender, EventArgs e)
        {
            // Removing with a fresh delegate works because delegates compare equal by target and
            // method. Without this, the handler would run again on every later load in the
            // application.
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(this.Loaded);
            NavigationWindow Host = (NavigationWindow)Application.Current.MainWindow;
            if (Host != null)
            {
                Host.ShowsNavigationUI = false;
            }
            
        }

    }
}
