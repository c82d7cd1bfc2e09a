/*
 * Holds the wizard's shared state as static fields that live for the whole process; UtilFunctions
 * and MyApp read and write them directly without locking, and each keeps its language default
 * until OnInit assigns it.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using IGFXTVCXLib;

// variables that need to be available over the lifetime of the TVWizard
namespace TVWizard10ft
{
    public class data
    {
        public static uint ConType;
        public static IGFXTVCXLib.TvConfigClass TvObj;        
        public static uint SelFmt;
        public static uint TvType;
        public static bool automatic;
        public static int defSz;
        public static int defPX;
        public static int defPY;
        public static int PX;
        public static int PY;
        public static int CSz;
        /// <summary>
        /// Set only by a completed SetConfig; CancelWizard restores the saved configuration only
        /// while it is true.
        /// </summary>
        public static bool TvSet;        
        public static bool backing;        
        public static bool formatByCountry;        
        /// <summary>
        /// Built by initializeCountryFormats; a format that Custom.xml gives for a country
        /// replaces its built-in one.
        /// </summary>
        public static Hashtable CountryFmt;        
        public static string culture;
        public static string[] cntries;
        public static uint Digital;
        /// <summary>
        /// True when OnInit forced the startup connector back on; CancelWizard then leaves the
        /// connector alone.
        /// </summary>
        public static bool Forced;
        public static UtilFunctions CommonUtils;
        public static  bool demoMode;
        public static  int currentFormat;
        public static string country;
        public static FlowDirection FlowDirection;
        public static bool DigitalSelected;
        /// <summary>
        /// Visited page names with the current page last; NavigateBack removes the last two.
        /// </summary>
        public static System.Collections.ArrayList PageList;
        public static System.Resources.ResourceManager LocRM;
        public static System.Globalization.CultureInfo culture_Info;
    }
}
