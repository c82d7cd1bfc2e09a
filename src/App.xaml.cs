/*
 * Drives startup, configuration and teardown of a TV-output wizard around the igfxtvcx COM object,
 * keeping all shared state in the static data class. MyApp.OnInit creates UtilFunctions and calls
 * its OnInit. That call opens the COM object, snapshots the current driver configuration, picks a
 * UI culture and reads administrator overrides from Custom.xml. MyApp then checks two registry
 * gates and picks the start page. SetConfig and Defaults push format, position and size to the TV,
 * and CancelWizard undoes them; only a completed SetConfig sets TvSet, which CancelWizard needs
 * before it restores the saved configuration.
 */
using System;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Navigation;
using System.Globalization;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using IGFXTVCXLib;
using Microsoft.Win32;
using System.Xml;
using TVWizard;


namespace TVWizard10ft
{
    //UtilFunctions class encapsulates all common functionalities between SE wizard and WinCE wizard
    public class UtilFunctions
    {

        /// <summary>
        /// Size read from the overscan element of Custom.xml, or -1 when none was read; SetConfig
        /// and Defaults use it in place of the driver's default size.
        /// </summary>
        public int overscan;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern short GetSystemDefaultLangID();

        /// <summary>
        /// Order matters: country formats are built before Custom.xml is read so admin entries can
        /// replace them, and overscan is reset first so a missing or bad element leaves -1. A COM
        /// failure shows an error, requests shutdown and nulls TvObj, which MyApp.OnInit checks;
        /// Custom.xml is still read in that case.
        /// </summary>
        public void OnInit()
        {
            overscan = -1;
            CheckLocalization();
            initializeCountryFormats();
            try
            {
                data.TvObj = new TvConfigClass();
                data.TvObj.Init();
                data.TvType = data.TvObj.TvType;
                // This snapshot is what RestoreOldConfig returns to in CancelWizard and
                // MyApp.Displaychange.
                data.TvObj.SaveCurrentConfig();
                data.Forced = false;
                // ConType is captured only while a TV type is reported; otherwise it keeps
                // whatever value data already held.
                if (data.TvObj.TvType != 0)
                {
                    data.ConType = data.TvObj.ActiveTVConnector;
                }
                else
                {
                    data.Forced = false;
                }
                // The connector is reset to automatic selection before the forced check, so the
                // ConType read above survives only in the forced branch.
                data.TvObj.SetTvConnector((uint)TVDACS.IGFX_FLAG_AUTO_CONNECTOR_SELECTION);   // going back to Primary
                // If automatic selection leaves no TV type but a connector was captured, that
                // connector is reapplied and Forced is set, which keeps CancelWizard from
                // switching back to automatic selection.
                if ((data.TvObj.TvType == 0) && (data.ConType != 0))
                {
                    data.Forced = true;
                    data.TvObj.SetTvConnector(data.ConType);   //forcefully setting TV Connector encoder
                }

                // ConType ends as ConnectedTVOut and TvType is reread after the connector changes
                // above; SetConfig compares against this TvType.
                data.ConType = data.TvObj.ActiveTVConnector;
                data.ConType = data.TvObj.ConnectedTVOut;
                data.TvType = data.TvObj.TvType;
                data.Digital = 0x0000;
                data.DigitalSelected = false;
                data.Digital = data.TvObj.IsDigitalTVConnected;
                // The registry language choice is used only if a satellite folder of that culture
                // name sits beside the assembly; otherwise en-US.
                data.culture = GetLangCharacterCode();
                // GetDirectoryName leaves a six-character file URI prefix on the CodeBase path,
                // which Substring(6) drops to get a plain directory.
                string currAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6) ;
                if (!System.IO.Directory.Exists(currAssemblyPath + "\\" + data.culture))
                {
                    data.culture = "en-US";
                }
                try
                {
                    data.LocRM = new System.Resources.ResourceManager("TVWizard.Resources.Resource", Assembly.GetExecutingAssembly());
                    CultureInfo culture_Info = new System.Globalization.CultureInfo(data.culture);
                    // The lookup is a probe: an exception from the culture name or its resources
                    // sends control to the catch, which resets everything to en-US.
                    data.LocRM.GetString("Welcome_TitleText",culture_Info);
                    data.culture_Info = culture_Info;
                    
                }
                catch (Exception)
                {
                    data.culture = "en-US";
                    data.LocRM = new System.Resources.ResourceManager("TVWizard.Resources.Resource", Assembly.GetExecutingAssembly());
                    data.culture_Info = new System.Globalization.CultureInfo("en-US");
                }
                
                // Three-letter region of the current user, in the same form as the CountryFmt
                // keys.
                data.country = System.Globalization.RegionInfo.CurrentRegion.ThreeLetterISORegionName;

            }
            catch
            {
                MessageBox.Show("Error: Loading COM Object igfxtvcx");
                Application.Current.Shutdown();
                data.TvObj = null;
            }

			/* Init done by sys admin */
			/* Reading custom.xml file */
			XmlDocument doc = new XmlDocument();
			// A null resolver keeps the loader from fetching external DTDs or entities that the
			// file refers to.
			doc.XmlResolver = null;
			// A missing or unreadable file lands in the outer catch, leaving the built-in formats,
			// overscan at -1, demoMode as it was and no LangSel property.
			try
			{
				string path = (System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
				doc.Load(path + "\\Intel\\TVWiz10f\\Custom.xml");
				// Each code here is looked up as an element name; a country not in this list keeps
				// its built-in format even if CountryFmt has it.
				string[] country = { "ARG","AUS","AUT","BHR","BEL","BRA","BGR","CAN","CHL","CHN","COL","CRI","HRV","CZE","DNK",
									 "DOM","EGY","FIN","FRA","DEU","GRC","GTM","HKG","HUN","IND","IDN","IRN","IRQ","IRL","ISR",
									 "ITA","JAM","JPN","JOR","KEN","KOR","KWT","LBN","LBY","LUX","MYS","MEX","MAR","NLD","NZL",
									 "NOR","PAK","PHL","POL","PRT","ROM","RUS","SAU","SGP","SVK","ZAF","ESP","SWE","CHE","SYR",
									 "TWN","THA","TTO","TUR","ARE","GBR","USA","VNM","ZWE" };
				try
				{
					for (int itr = 0; itr < country.Length; itr++)
					{
						// The per-country try lets one bad entry fail alone while the others still
						// apply. Only the first matching element counts, e.g. an element USA with
						// text 5 stores 5 under USA.
						try
						{
							XmlNodeList countrySelectionFormat = doc.GetElementsByTagName(country[itr]);
							if (countrySelectionFormat.Count != 0)
							{
								// The admin's format replaces the built-in one; a value that does
								// not parse throws before the store, so the built-in one is kept.
								data.CountryFmt[country[itr]] = int.Parse(countrySelectionFormat.Item(0).InnerText);
							}

						}
						catch (Exception)
						{
						}
					}
				}
				catch (Exception)
				{
				}

				try
				{
					// Only the exact text no disables demo mode; any other text, including No,
					// enables it, and without the element it stays as MyApp.OnInit set it.
					XmlNodeList demoSelectionFormat = doc.GetElementsByTagName("Demo");
					if (demoSelectionFormat.Count != 0)
					{
						if (demoSelectionFormat.Item(0).InnerText == "no")
						{
							data.demoMode = false;
						}
						else
						{
							data.demoMode = true;
						}
					}
				}
				catch (Exception)
				{
					data.demoMode = false;
				}

				try
				{
					// A value that fails to parse resets overscan to -1, so the driver default
					// size is used.
					XmlNodeList overscanConfig = doc.GetElementsByTagName("overscan");
					if (overscanConfig.Count != 0)
					{
						overscan = int.Parse(overscanConfig.Item(0).InnerText);
					}

				}
				catch (Exception)
				{
					overscan = -1; 
				}

				try
				{
					// Stores a page name under LangSel: LangSel.Xaml for yes or Yes,
					// ConfigSelection.xaml for any other text; without the element the property is
					// never set.
					XmlNodeList langConfig = doc.GetElementsByTagName("LanguageSelection");
					if (langConfig.Count != 0)
					{
						if ((langConfig.Item(0).InnerText == "yes") || (langConfig.Item(0).InnerText == "Yes"))
						{
							Application.Current.Properties["LangSel"] = "LangSel.Xaml";
						}
						else
						{
							Application.Current.Properties["LangSel"] = "ConfigSelection.xaml";
						}
					}
				}
				catch (Exception)
				{
					Application.Current.Properties["LangSel"] = "ConfigSelection.xaml";
				}
			}
			catch (Exception)
			{
			}			
		}

        /// <summary>
        /// With auto, the driver's default format replaces SelFmt, and size comes from overscan
        /// when set; without auto, the driver's current position and size are written back after
        /// the format change. If the TV type differs after the format is applied, the method
        /// returns early with TvSet unchanged.
        /// </summary>
        public void SetConfig(bool auto)
        {
            if(auto)
            {
                data.SelFmt = data.TvObj.GetDefaultFormat;
            }

            // The first mask is tested first, so a format with bits in both gets 1280x720.
            // Example: 0x04000000 matches the first mask and gets 1280x720; 0x10000000 matches
            // only the second and gets 1920x1080; 0 falls through to 800x600.
            if ((data.SelFmt & 0x0E000000) > 0)
            {
                data.TvObj.SetFormatParams(1280, 720, data.SelFmt);
            }
            else if((data.SelFmt & 0xF0000000) > 0)
            {
                data.TvObj.SetFormatParams(1920, 1080, data.SelFmt);
            }
            else
            {
                data.TvObj.SetFormatParams(800, 600, data.SelFmt);
            }
            // TV type read after the format change, compared with data.TvType below.
            uint testTvType = data.TvObj.TvType;

            // An overscan above SizeMax is replaced with the driver default; one equal to SizeMax
            // is kept.
            if(auto && overscan != -1)
            {
                data.defSz = overscan;
                if(data.defSz > data.TvObj.SizeMax)
                {
                    data.defSz = (int)data.TvObj.SizeDefault;
                }
            }

            if(data.TvType != testTvType)
                return;

            // When overscan is set and auto is false, defSz keeps whatever value it already had.
            if (overscan == -1)
            {
                data.defSz = (int)data.TvObj.SizeDefault;
            }
            data.defPX = (int)data.TvObj.PosXDefault;
            data.defPY = (int)data.TvObj.PosYDefault;
            // PX, PY and CSz capture the driver's current values; CSz comes from SizeX and is sent
            // as both width and height below.
            data.PX = (int)data.TvObj.PosX;
            data.PY = (int)data.TvObj.PosY;
            data.CSz = (int)data.TvObj.SizeX;

            if (auto)
            {             
                // The same parameters go out twice, first with last argument 1 then 0; Defaults
                // sends the same pair.
                data.TvObj.SetControlParams((uint)data.defPX, (uint)data.defPY, (uint)data.defSz, (uint)data.defSz, 1);
                data.TvObj.SetControlParams((uint)data.defPX, (uint)data.defPY, (uint)data.defSz, (uint)data.defSz, 0);
            }
            else
            {
                data.TvObj.SetControlParams((uint)data.PX, (uint)data.PY, (uint)data.CSz, (uint)data.CSz, 1);
                data.TvObj.SetControlParams((uint)data.PX, (uint)data.PY, (uint)data.CSz, (uint)data.CSz, 0);
            }
            // Tells CancelWizard it must restore the configuration saved in OnInit.
            data.TvSet = true;
            return;
        }

        /// <summary>
        /// Resets position to driver defaults and uses overscan only when it is set and strictly
        /// below SizeMax, e.g. SizeMax 20 and overscan 20 gives SizeDefault here while SetConfig
        /// would keep 20. Format and TvSet are not touched.
        /// </summary>
        public void Defaults()
        {           
            if (overscan != -1 && overscan < data.TvObj.SizeMax)
            {
                data.defSz = overscan;
            }
            else
            {
                data.defSz = (int)data.TvObj.SizeDefault;
            }

            data.defPX = (int)data.TvObj.PosXDefault;
            data.defPY = (int)data.TvObj.PosYDefault;

            data.TvObj.SetControlParams((uint)data.defPX, (uint)data.defPY, (uint)data.defSz, (uint)data.defSz, 1);
            data.TvObj.SetControlParams((uint)data.defPX, (uint)data.defPY, (uint)data.defSz, (uint)data.defSz, 0);            
        }

        /// <summary>
        /// Unless the encoder was forced on at startup, the output goes back to automatic connector
        /// selection; the saved config is restored only if SetConfig completed.
        /// </summary>
        public void CancelWizard()
        {
            if (!data.Forced)
            {
                data.TvObj.SetTvConnector((uint)TVDACS.IGFX_FLAG_AUTO_CONNECTOR_SELECTION);
            }
            if (data.TvSet)
            {
                data.TvObj.RestoreOldConfig();
            }
            // The loop stops at the first ehshell process: a hotkey message is posted to the
            // window found by class and title, then that process is killed.
            Process[] myProcs;
            myProcs = Process.GetProcessesByName("ehshell");
            foreach (Process prc in myProcs)
            {
                if (prc.ProcessName == "ehshell")
                {
                    IntPtr hwnd1 = Win32.FindWindow("HkClass", "HkWndName");
                    Win32.PostMessage(hwnd1, Win32.WM_CUIHOTKEY_TENFT, 0, 0);
                    prc.Kill();
                    break;
                }
            }			
        }

        /// <summary>
        /// Handler that navigates to the exit page when the driver reports dual TV output active;
        /// otherwise the change is ignored.
        /// </summary>
        public void Displaychange(object sender, EventArgs e)
        {
            if (data.TvObj.IsTVDualActive == 1)
            {
                NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;
                window.Navigate(new Uri("Exiting.Xaml", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Maps the registry TVWizardLangID code to a culture by index across the two arrays, e.g.
        /// DEU at index 10 gives de-DE. A missing value gives ENU and so en-US; a missing key gives
        /// null, which matches nothing and also yields en-US. HRV and ROM lie past the end of
        /// langCode and keep en-US.
        /// </summary>
        private string GetLangCharacterCode()
        {
            
            string[] langCode ={"ar-SA","zh-TW","sk-SK","sl-SI","zh-CN","cs-CZ","da-DK","nl-NL","fi-FI","fr-FR",
                            "de-DE","el-GR","he-IL","hu-HU","it-IT","ja-JP","ko-KR","nb-NO","pl-PL","ru-RU","es-ES",
                            "sv-SE","th-TH","en-US","pt-BR","pt-PT","tr-TR"};
            string[] langId = {"ARA","CHT","SKY","SLV","CHS","CSY","DAN","NLD","FIN","FRA","DEU","ELL",
                               "HEB","HUN","ITA","JPN","KOR","NOR","PLK","RUS","ESN","SVE","THA","ENU",
                               "PTB","PTG","TRK","HRV","ROM"};
            //get the language (default chosen by system wizard)
            string culture="en-US";
            string defaultLangId = "ENU";
            object myLang;
            myLang = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Intel\\Display\\igfxcui\\TVWizard", "TVWizardLangID", defaultLangId);
            string langSelFromSystemRegistry = (string)myLang;
            int cnt = 0;
            for (cnt = 0; cnt < langId.Length; cnt++)
            {
                if (langSelFromSystemRegistry == langId[cnt])
                {
                    if (cnt < langCode.Length)
                        culture = langCode[cnt];
                    break;
                }
            }

            return culture;
        }

        /// <summary>
        /// Normalizes data.culture: an exact match is kept; otherwise the first entry with the same
        /// two-letter prefix is taken, e.g. fr-CA becomes fr-FR; if neither matches, the registry
        /// choice is used. cnt equals the array length only when a loop found nothing.
        /// </summary>
        private void CheckCurrentCulture()
        {
            string[] langCode ={"ar-SA","zh-CN","sk-SK","sl-SI","zh-TW","cs-CZ","da-DK","nl-NL","fi-FI","fr-FR",
                            "de-DE","el-GR","he-IL","hu-HU","it-IT","ja-JP","ko-KR","nb-NO","pl-PL","ru-RU","es-ES",
                            "sv-SE","th-TH","en-US","pt-BR","pt-PT","tr-TR"};

            //check for culture resource
            int cnt = 0;
            for (cnt = 0; cnt < langCode.Length; cnt++)
            {
                if (data.culture == langCode[cnt])
                {
                    break;
                }
            }
            if (cnt == langCode.Length)
            {
                string baseCulture = data.culture.Substring(0, 2);
                cnt = 0;
                for (cnt = 0; cnt < langCode.Length; cnt++)
                {
                    string tmp = langCode[cnt].Substring(0, 2);
                    if (tmp == baseCulture)
                    {
                        data.culture = langCode[cnt];
                        break;
                    }
                }
            }
            if (cnt == langCode.Length)
            {
                data.culture = GetLangCharacterCode();
            }
        }

        private void GetCountryIndex()
        {
            string currCountry = System.Globalization.RegionInfo.CurrentRegion.ThreeLetterISORegionName;

        }

        /// <summary>
        /// Marks each subdirectory name of the process's current directory as an Application
        /// property with value 1; the path is relative to the working directory, unlike the
        /// assembly-relative folder check in OnInit.
        /// </summary>
        public void CheckLocalization()
        {
            DirectoryInfo dirInfoObj = new DirectoryInfo("./");
            DirectoryInfo[] allDirs = dirInfoObj.GetDirectories();
            for (int i = 0; i < allDirs.Length; i++)
            {
                Application.Current.Properties[allDirs[i].Name] = 1;
            }
        }

        //Navigate back to previous page. ignores the current page (last one in the PageList)
        public void NavigateBack()
        {
            NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;
            // Needs at least two entries. The target is removed together with the current page, so
            // the list ends two entries shorter after the call.
            window.Navigate(new Uri((String)data.PageList[data.PageList.Count - 2], UriKind.RelativeOrAbsolute));
            data.PageList.RemoveAt((data.PageList.Count) - 1);
            data.PageList.RemoveAt((data.PageList.Count) - 1);
        }

        /// <summary>
        /// Creates a fresh table on every call, dropping any overrides already applied; OnInit
        /// calls it before reading Custom.xml, so those overrides survive. Add throws on a repeated
        /// key, so each code must appear once.
        /// </summary>
        public void initializeCountryFormats()
        {
            data.CountryFmt = new Hashtable();

            data.CountryFmt.Add("ARG", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_N);
            data.CountryFmt.Add("AUS", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("AUT", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("BHR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("BEL", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("BRA", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_M);
            data.CountryFmt.Add("BGR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("CAN", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("CHL", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("CHN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_D);
            data.CountryFmt.Add("COL", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("CRI", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("HRV", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("CZE", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_D);
            data.CountryFmt.Add("DNK", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("DOM", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("EGY", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("FIN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("FRA", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("DEU", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("GRC", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("GTM", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("HKG", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_I);
            data.CountryFmt.Add("HUN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("IND", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("IDN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("IRN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("IRQ", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("IRL", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_I);
            data.CountryFmt.Add("ISR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("ITA", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("JAM", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("JPN", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M_J);
            data.CountryFmt.Add("JOR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("KEN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("KOR", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("KWT", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("LBN", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("LBY", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("LUX", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("MYS", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("MEX", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("MAR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("NLD", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("NZL", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("NOR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("PAK", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("PHL", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("POL", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_D);
            data.CountryFmt.Add("PRT", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("ROM", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("RUS", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("SAU", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("SLO", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_D);
            data.CountryFmt.Add("SGP", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("SVK", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_D);
            data.CountryFmt.Add("ZAF", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_I);
            data.CountryFmt.Add("ESP", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("SWE", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("CHE", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("SYR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("TWN", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("THA", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("TTO", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("TUR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("ARE", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("GBR", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_I);
            data.CountryFmt.Add("USA", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
            data.CountryFmt.Add("VNM", (uint)TVFORMATS.IGFX_TV_STANDARD_PAL_B);
            data.CountryFmt.Add("ZWE", (uint)TVFORMATS.IGFX_TV_STANDARD_NTSC_M);
        }
    }

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class MyApp : Application
    {
        /// <summary>
        /// demoMode is cleared before UtilFunctions.OnInit so Custom.xml can still turn it on. A
        /// null TvObj means that call already requested shutdown, so nothing else runs.
        /// </summary>
        private void OnInit(object sender, EventArgs args)
        {
            data.demoMode = false;
            data.CommonUtils = new UtilFunctions();
            data.CommonUtils.OnInit();
            if (data.TvObj == null)
                return;

            //If the system Does not have SNB + then close the wizard....
			object defVal1 = 0; 
            object val1 = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Intel\\Display\\igfxcui\\igfxcfg", "IsInternal", defVal1);
            int IsInternal = (int)(val1 ?? defVal1);
            // Runs only when IsInternal is missing or 0 and the chipset check returns 0. GetValue
            // returns null when the key itself is absent, which counts as missing.
            if ((IsInternal == ((int)defVal1)) && (data.TvObj.IsChipsetAboveBW == 0))
            {
                Welcome welcomePage2 = new Welcome();
                welcomePage2.InitializeComponent();
                MessageBox.Show(welcomePage2.MinReqError.Text, welcomePage2.MinReqErrorTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }			
			object defVal = 0;
            // A missing key, or a missing or 0 IsUpdateNOTRequired, means an update is needed: the
            // user either quits or launches the setup, and the wizard exits either way.
            object val = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Intel\\Display\\igfxcui\\igfxcfg", "IsUpdateNOTRequired", defVal);
            int updateReq = (int)(val ?? defVal);
            if (updateReq == ((int)defVal))
            {
                Welcome welcomePage = new Welcome();
                welcomePage.InitializeComponent();
                MessageBoxResult updateMessage = MessageBox.Show(welcomePage.VersionUpdateMsg.Text, welcomePage.VersionUpdateTitle.Text, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (updateMessage == MessageBoxResult.No)
                {
                    Application.Current.Shutdown();
                    return;
                }
                string path = System.Environment.SystemDirectory;
                // The setup program is started from the system directory without waiting, and the
                // wizard shuts down either way.
                Process.Start(path + "\\TvWsetup.exe");
                Application.Current.Shutdown();
                return;
            }

            // Exiting.Xaml is the start page while dual TV output is active, Welcome.Xaml
            // otherwise; PageList is created only on the Welcome path and is left unset on the
            // exit path.
            if (data.TvObj.IsTVDualActive == 1)
            {
                StartupUri = new Uri("Exiting.Xaml", UriKind.RelativeOrAbsolute);
                return;
            }
            else
            {
                ConfigSelection configPage = new ConfigSelection();
                configPage.InitializeComponent();
                
                StartupUri = new Uri("Welcome.Xaml", UriKind.RelativeOrAbsolute);
            }            
            
            data.PageList = new System.Collections.ArrayList();           
        }

        private void OnExit(object sender, EventArgs args)
        {
            // Errors from Exit are swallowed, including the one thrown when TvObj is null after a
            // failed COM load.
            try
            {
                data.TvObj.Exit();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike UtilFunctions.Displaychange, which navigates to the exit page, this handler
        /// restores the saved configuration and shuts the application down once dual output becomes
        /// active.
        /// </summary>
        public void Displaychange(object sender, EventArgs e)
        {
            if (data.TvObj.IsTVDualActive == 1)
            {
				data.TvObj.RestoreOldConfig();                
				Current.Shutdown();
            }
        }                
    }
}
