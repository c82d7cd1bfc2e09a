/*
 * Lets the user choose a standard-definition TV output format, either directly from the Formats
 * list or through the Country list, where each country maps to a format through data.CountryFmt.
 * MyInit runs from Init and does the setup in order: it localizes every label, records the page in
 * data.PageList for Back, and restores the saved mode. It then prunes Formats against the hardware
 * mask and an optional Custom.xml, and restores the earlier selection. The selection handlers keep
 * the shared data fields current: SelFmt, currentFormat, country, backing and formatByCountry.
 * NextPage leaves through Timer.Xaml, and Main_KeyDown reroutes arrow, Return and paging keys
 * between the controls.
 */
namespace TVWizard10ft 
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using System.Windows.Input;
    using System.Xml;
    using System.Text;
    using System.Resources;

    public partial class SDTVPage : Grid
    {
        #region Data Members

        #endregion

        #region Constructor
        #endregion

        #region Custom Functions
        /// <summary>
        /// The order of steps matters. The checkbox state must be set before the selection block,
        /// which reads checkBox1.IsChecked. Formats must be pruned before any index is selected, so
        /// that data.currentFormat and the matched indices refer to the remaining items.
        /// </summary>
        private void MyInit()
        {
            // Each caption is fetched from the resource manager by key for data.culture_Info. Each
            // country item's key equals its element name, which is also the value stored in
            // data.country and used as the data.CountryFmt key.
            this.Title_SDTV.Text = data.LocRM.GetString("Title_SDTV", data.culture_Info);
            this.TextBlock_3.Text = data.LocRM.GetString("SDTV_TextBlock_3", data.culture_Info);
            this.FormatText.Text = data.LocRM.GetString("FormatText", data.culture_Info);
            this.LocationText.Text = data.LocRM.GetString("LocationText", data.culture_Info);
            this.checkBox1.Content = data.LocRM.GetString("SDTV_checkBox1", data.culture_Info);
            ARG.Content = data.LocRM.GetString("ARG", data.culture_Info);
            AUS.Content = data.LocRM.GetString("AUS", data.culture_Info);
            AUT.Content = data.LocRM.GetString("AUT", data.culture_Info);
            NoCode.Content = data.LocRM.GetString("NoCode", data.culture_Info);
            BHR.Content = data.LocRM.GetString("BHR", data.culture_Info);
            NoCode1.Content = data.LocRM.GetString("NoCode1", data.culture_Info);
            NoCode2.Content = data.LocRM.GetString("NoCode2", data.culture_Info);
            BEL.Content = data.LocRM.GetString("BEL", data.culture_Info);
            BAH.Content = data.LocRM.GetString("BAH", data.culture_Info);
            BRA.Content = data.LocRM.GetString("BRA", data.culture_Info);
            BGR.Content = data.LocRM.GetString("BGR", data.culture_Info);
            NoCode3.Content = data.LocRM.GetString("NoCode3", data.culture_Info);
            CAN.Content = data.LocRM.GetString("CAN", data.culture_Info);
            CHL.Content = data.LocRM.GetString("CHL", data.culture_Info);
            CHN.Content = data.LocRM.GetString("CHN", data.culture_Info);
            COL.Content = data.LocRM.GetString("COL", data.culture_Info);
            CRI.Content = data.LocRM.GetString("CRI", data.culture_Info);
            HRV.Content = data.LocRM.GetString("HRV", data.culture_Info);
            NoCode4.Content = data.LocRM.GetString("NoCode4", data.culture_Info);
            CZE.Content = data.LocRM.GetString("CZE", data.culture_Info);
            DNK.Content = data.LocRM.GetString("DNK", data.culture_Info);
            DOM.Content = data.LocRM.GetString("DOM", data.culture_Info);
            EGY.Content = data.LocRM.GetString("EGY", data.culture_Info);
            NoCode5.Content = data.LocRM.GetString("NoCode5", data.culture_Info);
            NoCode6.Content = data.LocRM.GetString("NoCode6", data.culture_Info);
            FIN.Content = data.LocRM.GetString("FIN", data.culture_Info);
            FRA.Content = data.LocRM.GetString("FRA", data.culture_Info);
            DEU.Content = data.LocRM.GetString("DEU", data.culture_Info);
            GRC.Content = data.LocRM.GetString("GRC", data.culture_Info);
            GTM.Content = data.LocRM.GetString("GTM", data.culture_Info);
            HKG.Content = data.LocRM.GetString("HKG", data.culture_Info);
            HUN.Content = data.LocRM.GetString("HUN", data.culture_Info);
            IND.Content = data.LocRM.GetString("IND", data.culture_Info);
            IDN.Content = data.LocRM.GetString("IDN", data.culture_Info);
            IRN.Content = data.LocRM.GetString("IRN", data.culture_Info);
            IRQ.Content = data.LocRM.GetString("IRQ", data.culture_Info);
            IRL.Content = data.LocRM.GetString("IRL", data.culture_Info);
            ISR.Content = data.LocRM.GetString("ISR", data.culture_Info);
            ITA.Content = data.LocRM.GetString("ITA", data.culture_Info);
            JAM.Content = data.LocRM.GetString("JAM", data.culture_Info);
            JPN.Content = data.LocRM.GetString("JPN", data.culture_Info);
            JOR.Content = data.LocRM.GetString("JOR", data.culture_Info);
            KEN.Content = data.LocRM.GetString("KEN", data.culture_Info);
            KOR.Content = data.LocRM.GetString("KOR", data.culture_Info);
            NoCode7.Content = data.LocRM.GetString("NoCode7", data.culture_Info);
            KWT.Content = data.LocRM.GetString("KWT", data.culture_Info);
            LBN.Content = data.LocRM.GetString("LBN", data.culture_Info);
            LBY.Content = data.LocRM.GetString("LBY", data.culture_Info);
            LUX.Content = data.LocRM.GetString("LUX", data.culture_Info);
            MAC.Content = data.LocRM.GetString("MAC", data.culture_Info);
            MYS.Content = data.LocRM.GetString("MYS", data.culture_Info);
            NoCode8.Content = data.LocRM.GetString("NoCode8", data.culture_Info);
            MEX.Content = data.LocRM.GetString("MEX", data.culture_Info);
            MON.Content = data.LocRM.GetString("MON", data.culture_Info);
            MAR.Content = data.LocRM.GetString("MAR", data.culture_Info);
            NoCode9.Content = data.LocRM.GetString("NoCode9", data.culture_Info);
            NLD.Content = data.LocRM.GetString("NLD", data.culture_Info);
            NZL.Content = data.LocRM.GetString("NZL", data.culture_Info);
            NoCode10.Content = data.LocRM.GetString("NoCode10", data.culture_Info);
            NOR.Content = data.LocRM.GetString("NOR", data.culture_Info);
            PAK.Content = data.LocRM.GetString("PAK", data.culture_Info);
            PHL.Content = data.LocRM.GetString("PHL", data.culture_Info);
            POL.Content = data.LocRM.GetString("POL", data.culture_Info);
            PRT.Content = data.LocRM.GetString("PRT", data.culture_Info);
            ROM.Content = data.LocRM.GetString("ROM", data.culture_Info);
            RUS.Content = data.LocRM.GetString("RUS", data.culture_Info);
            SAU.Content = data.LocRM.GetString("SAU", data.culture_Info);
            SER.Content = data.LocRM.GetString("SER", data.culture_Info);
            SGP.Content = data.LocRM.GetString("SGP", data.culture_Info);
            SLO.Content = data.LocRM.GetString("SLO", data.culture_Info);
            SLN.Content = data.LocRM.GetString("SLN", data.culture_Info);
            ZAF.Content = data.LocRM.GetString("ZAF", data.culture_Info);
            ESP.Content = data.LocRM.GetString("ESP", data.culture_Info);
            NoCode11.Content = data.LocRM.GetString("NoCode11", data.culture_Info);
            SWE.Content = data.LocRM.GetString("SWE", data.culture_Info);
            CHE.Content = data.LocRM.GetString("CHE", data.culture_Info);
            SYR.Content = data.LocRM.GetString("SYR", data.culture_Info);
            TWN.Content = data.LocRM.GetString("TWN", data.culture_Info);
            THA.Content = data.LocRM.GetString("THA", data.culture_Info);
            TTO.Content = data.LocRM.GetString("TTO", data.culture_Info);
            TUR.Content = data.LocRM.GetString("TUR", data.culture_Info);
            ARE.Content = data.LocRM.GetString("ARE", data.culture_Info);
            GBR.Content = data.LocRM.GetString("GBR", data.culture_Info);
            USA.Content = data.LocRM.GetString("USA", data.culture_Info);
            VEN.Content = data.LocRM.GetString("VEN", data.culture_Info);
            VNM.Content = data.LocRM.GetString("VNM", data.culture_Info);
            NoCode13.Content = data.LocRM.GetString("NoCode13", data.culture_Info);
            ZWE.Content = data.LocRM.GetString("ZWE", data.culture_Info);
            Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Back.Content = data.LocRM.GetString("Back", data.culture_Info);

            // Setting Flow Direction
            FlowDirection = data.FlowDirection;
            // This is for the back button functionality.

            string text = this.ToString();
            // Strips everything up to the first dot and appends ".Xaml". For a qualified type name
            // such as "TVWizard10ft.SDTVPage", IndexOf('.') is 12, so the substring starts at 13
            // and gives "SDTVPage.Xaml".
            text = text.Substring(text.IndexOf('.') + 1, text.Length - (text.IndexOf('.') + 1)) + ".Xaml";

            // Compares with the last entry only, so running MyInit again on the same page doesn't
            // push a duplicate. PageList must already hold at least one entry, or Count - 1
            // indexes out of range.
            if ((string)data.PageList[data.PageList.Count - 1] != text)
            {
                data.PageList.Add(text);
            }   

            // Restores the mode saved in data.formatByCountry: only the country list and its
            // buttons are usable in country mode, only the format list and its buttons otherwise.
            if (data.formatByCountry)
            {
                this.checkBox1.IsChecked = true;
                this.Formats.IsEnabled = false;
                this.Country.IsEnabled = true;
                this.Country_Down_Button.IsEnabled = true;
                this.Country_Up_Button.IsEnabled = true;
                this.Form_Down_Button.IsEnabled = false;
                this.Form_Up_Button.IsEnabled = false;
            }
            else
            {
                this.checkBox1.IsChecked = false;
                this.Formats.IsEnabled = true;
                this.Country.IsEnabled = false;
                this.Country_Down_Button.IsEnabled = false;
                this.Country_Up_Button.IsEnabled = false;
                this.Form_Down_Button.IsEnabled = true;
                this.Form_Up_Button.IsEnabled = true;
            }

            // Hides the navigation bar once this page's load completes, so the wizard's own
            // Back/Next buttons are the only way to move; Loaded then removes itself.
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(this.Loaded);

            uint tvtype = data.TvObj.TvType;

            // Each bit of this mask marks a format the hardware supports. A format's Tag holds its
            // own mask as hex digits without a prefix.
            uint avail_formats = data.TvObj.AvailableFormats;
            try
            {
                XmlDocument regDoc = new XmlDocument();
                string path;

                path = (Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                // If the file is missing or isn't valid XML, Load throws and control jumps to the
                // outer catch. That path does the hardware check alone and keeps the built-in
                // names.
                regDoc.Load(path + "\\Intel\\TVWiz10f\\Custom.xml");

                // Walks backwards so that removing item i doesn't shift the items not yet visited.
                // Forward removal would skip the item that slides into slot i.
                for (int i = Formats.Items.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        ListBoxItem itemFormat = (ListBoxItem)Formats.Items[i];
                        // The file is searched for elements whose tag name equals the item's Name.
                        // Only the first match's text is used later.
                        XmlNodeList lstFormats = regDoc.GetElementsByTagName(itemFormat.Name);
                        // Worked example: with avail_formats 0x0F and Tag "8", the mask is 0x8 and
                        // 0x0F & 0x8 equals 0x8, so the item is supported. Tag "10" gives mask
                        // 0x10, and 0x0F & 0x10 is 0, so the item is removed.
                        uint mask = uint.Parse((string)itemFormat.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);

                        if (lstFormats.Count != 0 || (avail_formats & mask) != mask)
                        {
                            // A format is dropped when the hardware lacks any bit of its mask, or
                            // when the custom file marks it "no"; otherwise the file's text
                            // replaces the display name. Formats with no element in the file keep
                            // their built-in name and get the hardware check alone.
                            if ((avail_formats & mask) != mask || ((avail_formats & mask) == mask && lstFormats.Item(0).InnerText == "no"))
                            {
                                Formats.Items.Remove(itemFormat);
                            }
                            else
                            {               
                                itemFormat.Content = lstFormats.Item(0).InnerText;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An item that isn't a ListBoxItem or whose Tag doesn't parse as hex
                        // throws. It is then left in the list untouched and the loop moves on.
                        continue;
                    }
                }
            }
            catch (Exception)
            {
                // Fallback with no custom file: only the hardware mask decides, again walking
                // backwards so removals don't skip items.
                for (int index = Formats.Items.Count - 1; index >= 0; index--)
                {
                    try
                    {
                        ListBoxItem item = (ListBoxItem)Formats.Items[index];
                        uint mask = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);

                        if ((avail_formats & mask) != mask)
                        {
                            Formats.Items.Remove(item);
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            if (checkBox1.IsChecked == true)
            {
                // Country mode restores the saved country by matching item names. The loop has no
                // break, so if two items shared a name the last one would win.
                for (int i = 0; i < Country.Items.Count; i++)
                {
                    ListBoxItem item = (ListBoxItem)Country.Items[i];

                    if (data.country == item.Name)
                    {
                        Country.SelectedIndex = i;
                        // Reapplies that country's format so that Formats shows the matching entry
                        // even though the list is disabled in this mode.
                        SelectFormatForCountry(item.Name);
                    }
                }
            }
            else if (checkBox1.IsChecked == false)
            {
                // data.backing is false until the Format handler first runs. Before that, the
                // format the hardware currently outputs is preselected; afterwards the user's last
                // index is restored.
                if (data.backing == false)
                {
                    data.SelFmt = data.TvObj.CurrentTvFormat;
               
                    // With no current format reported, the first item is selected. The loop can
                    // still move the selection if some Tag parses to 0.
                    if (data.SelFmt == 0)
                    {
                        Formats.SelectedIndex = 0;
                    }
                    for(int index = 0; index < Formats.Items.Count; index++)
                    {
                        ListBoxItem item = (ListBoxItem)Formats.Items[index];
                        uint selectedFmt = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);

                        // Stops at the first item whose mask equals the current format. If nothing
                        // matches and SelFmt isn't 0, the list's existing selection is left as it
                        // is.
                        if (data.SelFmt == selectedFmt)
                        {
                            Formats.SelectedIndex = index;
                            break;
                        }
                    }
                }
                else
                {
                    // Restores by position, not by format. This works because the pruning above
                    // yields the same list each time for the same hardware mask and file.
                    Formats.SelectedIndex = data.currentFormat;   
                }
            }

            // Brings both selections on screen, since a restored index may lie outside the visible
            // part of a long list.
            Country.ScrollIntoView(Country.SelectedItem);
            Formats.ScrollIntoView(Formats.SelectedItem);

            this.KeyDown += new KeyEventHandler(this.Main_KeyDown); 

            // Starting focus on Next means a Return press goes straight to the Next button.
            Next.Focus();
        }

        #endregion

        #region Events
        #region Loaded Event
        /// <summary>
        /// Entry point for all page setup: it simply forwards to MyInit.
        /// </summary>
        private void Init(object sender, EventArgs args)
        {
            MyInit();
        }

        #endregion

        #region Mouse Enter event
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs args)
        {
        }
        #endregion

        #region Next Button 
        // Next Button event
        private void NextPage(object sender, EventArgs e)
        {
            // One handler serves all three buttons and dispatches on sender. Next and Back are
            // matched explicitly, and any other sender cancels the wizard.
            NavigationWindow win = ((NavigationWindow)Application.Current.MainWindow);

            if (sender.Equals(Next))
            {
                data.CommonUtils.SetConfig(false);

                // The page doesn't navigate to SizingPage.Xaml directly. It stores the target and
                // the current page name in application properties, then opens Timer.Xaml.
                Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                Application.Current.Properties["CurrentPage"] = "SDTVPage.Xaml";
                win.Navigate(new Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
            }
            else if (sender.Equals(Back))
            {
                data.CommonUtils.NavigateBack();
            }
            else
            {
                data.CommonUtils.CancelWizard();
            }
        }

        #endregion

        #region Format List Selection Changed Event
        /// <summary>
        /// Runs on each Formats selection change. It parses the selected item's hex Tag into
        /// data.SelFmt and keeps the index in data.currentFormat. It also sets data.backing so that
        /// a later MyInit restores this index instead of the hardware's current format. Example:
        /// index 2 of 12 items shows "3 | 12".
        /// </summary>
        private void Format(object sender, RoutedEventArgs e)
        {
            ListBoxItem item = (ListBoxItem)Formats.SelectedItem;
            data.SelFmt = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
            data.currentFormat = Formats.SelectedIndex;
            data.backing = true;
            FormListInd.Text = (Formats.SelectedIndex + 1).ToString() + " | " + Formats.Items.Count.ToString();
        }
        #endregion
      
        #region Country List Selection Changed Event
        /// <summary>
        /// Stores the chosen item's name as data.country and selects that country's format in
        /// Formats. The indicator is one-based, so the first of 90 items shows "1 | 90".
        /// </summary>
        public void CountryChange(object sender, RoutedEventArgs e)
        {            
            ListBoxItem currentItem = (ListBoxItem)Country.SelectedItem;
            string selectedCntry = currentItem.Name;
            data.country = currentItem.Name;
            SelectFormatForCountry(selectedCntry);
            CountryListInd.Text = ((Country.SelectedIndex + 1).ToString() + " | " + Country.Items.Count.ToString());
        }
        #endregion

        #region Check Event     
        /// <summary>
        /// Switches between country mode and format mode for mouse clicks. Only one list and its
        /// pair of page buttons stay enabled, and the mode is saved in data.formatByCountry. The
        /// current selections are left as they are.
        /// </summary>
        private void CheckClick(object sender, EventArgs e)
        {
            if (checkBox1.IsChecked == true)
            {
                Country.IsEnabled = true;
                Formats.IsEnabled = false;
                this.Country_Down_Button.IsEnabled = true;
                this.Country_Up_Button.IsEnabled = true;
                this.Form_Down_Button.IsEnabled = false;
                this.Form_Up_Button.IsEnabled = false;
                data.formatByCountry = true;
            }
            else
            {
                data.formatByCountry = false;
                Country.IsEnabled = false;
                this.Country_Down_Button.IsEnabled = false;
                this.Country_Up_Button.IsEnabled = false;
                this.Form_Down_Button.IsEnabled = true;
                this.Form_Up_Button.IsEnabled = true;
                Formats.IsEnabled = true;                          
            }           
        }

        #endregion
        #region SelectFormatForCountry
        /// <summary>
        /// Looks up the country's format and selects the first Formats item whose mask equals it.
        /// Note that the country value is parsed as decimal while Tags are parsed as hex: a stored
        /// "16" gives 16, which matches Tag "10".
        /// </summary>
        private void SelectFormatForCountry(string selCntry)
        {
            try
            {
                // The empty-string concatenation turns a null lookup result into "", which
                // int.Parse rejects, so that case lands in the catch below.
                string format = "" + data.CountryFmt[selCntry];
                data.SelFmt = (uint) int.Parse(format);

                for (int index = 0; index < Formats.Items.Count; index++)
                {
                    ListBoxItem item = (ListBoxItem)Formats.Items[index];
                    uint selectedFmt = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);

                    if (data.SelFmt == selectedFmt)
                    {
                        Formats.SelectedIndex = index;
                        return;
                    }
                }
                // No listed format matches, as when the hardware lacks the country's format: the
                // first listed format is selected and stored instead.
                Formats.SelectedIndex = 0;
                // With the first item selected, SelFmt is stored from that item's Tag, so the
                // shared value matches what the list shows.
                data.SelFmt = uint.Parse((string)((ListBoxItem)Formats.Items[0]).Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch(Exception)
            {
                // Any failure selects the first format. data.SelFmt isn't reset here, so it keeps
                // either its earlier value or the country's parsed value if the failure came
                // later.
                Formats.SelectedIndex = 0;
            }                              
        }
        #endregion

        #region Loaded 
        private void Loaded(object sender, EventArgs e)
        {
            // Removing with a new delegate still works because delegates compare equal by target
            // and method. The handler therefore runs once per subscription made in MyInit.
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(this.Loaded);
            NavigationWindow win = ((NavigationWindow)Application.Current.MainWindow);

            // Guards against a null MainWindow, in which case the navigation bar setting is
            // skipped.
            if (win != null)
            {
                win.ShowsNavigationUI = false; 
            }
        }
        #endregion
      
        #region List Arrow Functions
        /// <summary>
        /// The Formats down button jumps five items, and only when the target index exists.
        /// Example: from index 7 in 10 items, 12 isn't below 10, so the selection stays at 7.
        /// </summary>
        private void ListDown(object sender, EventArgs e)
        {
            if (((System.Windows.Controls.Button)sender).Name == "Form_Down_Button")
            {
                if (Formats.SelectedIndex + 5 < Formats.Items.Count)
                {
                    Formats.SelectedIndex = Formats.SelectedIndex + 5;
                }
                Formats.ScrollIntoView(Formats.SelectedItem);
            }
        }

        /// <summary>
        /// Moves up five only when the index is at least 5, since index - 4 &gt; 0. Example: index
        /// 5 goes to 0, while index 4 stays put.
        /// </summary>
        private void ListUp(object sender, EventArgs e)
        {
            if (((System.Windows.Controls.Button)sender).Name == "Form_Up_Button")
            {
                if (Formats.SelectedIndex - 4 > 0)
                {
                    Formats.SelectedIndex = Formats.SelectedIndex - 5;
                }
                Formats.ScrollIntoView(Formats.SelectedItem);
            }
        }

        /// <summary>
        /// Same five-step rule as ListDown, applied to the Country list.
        /// </summary>
        private void CountryListDown(object sender, EventArgs e)
        {
            if (((System.Windows.Controls.Button)sender).Name == "Country_Down_Button")
            {
                if(Country.SelectedIndex + 5 < Country.Items.Count)
                {
                    Country.SelectedIndex = Country.SelectedIndex + 5;
                }
                Country.ScrollIntoView(Country.SelectedItem);
            }
        }

        /// <summary>
        /// Same rule as ListUp, applied to the Country list: indexes below 5 don't move.
        /// </summary>
        private void CountryListUp(object sender, EventArgs e)
        {
            if (((System.Windows.Controls.Button)sender).Name == "Country_Up_Button")
            {
                if (Country.SelectedIndex - 4 > 0)
                {
                    Country.SelectedIndex = Country.SelectedIndex - 5;
                }
                Country.ScrollIntoView(Country.SelectedItem);
            }
        }
        #endregion

        #region Keyboard events

        /// <summary>
        /// Custom keyboard routing for the page. Some keys move focus to a fixed control and return
        /// early. Others set e.Handled and a direction, and the block after the switch then
        /// performs a wrapped traversal from the focused control.
        /// </summary>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            if (Cancel.IsFocused)
            {
                // From Cancel, Tab or Right wraps focus to the checkbox before any other rule
                // applies.
                if (e.Key == Key.Tab || e.Key == Key.Right)
                {
                    checkBox1.Focus();
                    e.Handled = true;
                    return;
                }
            }

            // The default direction is forward. The Left case can change it to Previous before the
            // traversal below.
            FocusNavigationDirection focus = FocusNavigationDirection.Next;
            switch (e.Key)
            {
                case Key.Left:
                    e.Handled = true;
                    // Marking the key handled up front means every Left that falls through to the
                    // break triggers the traversal after the switch.
                    if (Back.IsFocused)
                    {
                        checkBox1.Focus();
                        return;
                    }
                    else if (Country_Up_Button.IsFocused)
                    {
                        // Within a pair of page buttons, Left moves from the up button to its down
                        // button.
                        this.Country_Down_Button.Focus();
                        return;
                    }
                    else if (Form_Up_Button.IsFocused)
                    {
                        this.Form_Down_Button.Focus();
                        return;
                    }
                    else if (Country.IsFocused || Formats.IsFocused)
                    {
                        // From either list, Left jumps straight to Next instead of changing the
                        // list's selection.
                        this.Next.Focus();
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        focus = FocusNavigationDirection.Previous;
                    }
                    break;

                case Key.Right:
                    e.Handled = true;
                    // Right moves from a down button to its up button, mirroring the Left case.
                    if (Country_Down_Button.IsFocused)
                    {
                        this.Country_Up_Button.Focus();
                        return;
                    }
                    else if (Form_Down_Button.IsFocused)
                    {
                        this.Form_Up_Button.Focus();
                        return;
                    }
                    else if (Country.IsFocused || Formats.IsFocused)
                    {
                        this.Next.Focus();
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        focus = FocusNavigationDirection.Next;
                    }
                    break;

                case Key.Return:
                    // Return on the checkbox toggles the mode just as a click does, updating
                    // data.formatByCountry and the enabled states. e.Handled stays false, so no
                    // traversal follows.
                    if (checkBox1.IsFocused)
                    {
                        this.checkBox1.IsChecked = !this.checkBox1.IsChecked;
                        data.formatByCountry = (bool)this.checkBox1.IsChecked;
                       
                        if (data.formatByCountry)
                        {
                            Formats.IsEnabled = false;
                            Country.IsEnabled = true;
                            this.Country_Down_Button.IsEnabled = true;
                            this.Country_Up_Button.IsEnabled = true;
                            this.Form_Down_Button.IsEnabled = false;
                            this.Form_Up_Button.IsEnabled = false;
                        }
                        else
                        {
                            Formats.IsEnabled = true;
                            Country.IsEnabled = false;
                            this.Country_Down_Button.IsEnabled = false;
                            this.Country_Up_Button.IsEnabled = false;
                            this.Form_Down_Button.IsEnabled = true;
                            this.Form_Up_Button.IsEnabled = true;
                        }
                    }
                    else if (Cancel.IsFocused || Next.IsFocused || Back.IsFocused)
                    {
                    }
                    else
                    {
                        // Return on any other control, such as a list, moves focus forward like
                        // Tab.
                        focus = FocusNavigationDirection.Next;
                        e.Handled = true;
                    }                    
                    break;

                case Key.PageUp:
                    // PageUp and PageDown apply the same five-item rules as the arrow buttons to
                    // whichever list has focus. They return early, so no focus traversal follows.
                    // With neither list focused, the key is left unhandled.
                    if (Country.IsFocused)
                    {
                        if (Country.SelectedIndex - 4 > 0)
                        {
                            Country.SelectedIndex = Country.SelectedIndex - 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    else if (Formats.IsFocused)
                    {
                        if (Formats.SelectedIndex - 4 > 0)
                        {
                            Formats.SelectedIndex = Formats.SelectedIndex - 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    break;

                case Key.PageDown:
                    if (Country.IsFocused)
                    {
                        if (Country.SelectedIndex + 5 < Country.Items.Count)
                        {
                            Country.SelectedIndex = Country.SelectedIndex + 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    else if (Formats.IsFocused)
                    {
                        if (Formats.SelectedIndex + 5 < Formats.Items.Count)
                        {
                            Formats.SelectedIndex = Formats.SelectedIndex + 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    break;
            }

            // Wrapped makes forward traversal from the last control continue at the first, and
            // backward traversal from the first continue at the last.
            TraversalRequest tRequest = new TraversalRequest(focus);
            tRequest.Wrapped = true;
            // Only cases that set e.Handled and reached the break get here. Example: Left on
            // Country_Down_Button sets Previous and handled, but none of the listed controls has
            // focus, so Next gets focus.
            if (e.Handled)
            {
                if (Cancel.IsFocused)
                {
                    Cancel.MoveFocus(tRequest);
                }
                else if (Next.IsFocused)
                {
                    Next.MoveFocus(tRequest);
                }
                else if (Back.IsFocused)
                {
                    Back.MoveFocus(tRequest);
                }
                else if (Formats.IsFocused)
                {
                    Formats.MoveFocus(tRequest);
                }
                else if (Country.IsFocused)
                {
                    Country.MoveFocus(tRequest);
                }
                else if (this.checkBox1.IsFocused)
                {
                    // From the checkbox, Left and Right both land on Cancel, whichever direction
                    // was set.
                    Cancel.Focus();
                }
                else
                {
                    Next.Focus();
                }
            }
        }
        #endregion

        #endregion
    }
}
