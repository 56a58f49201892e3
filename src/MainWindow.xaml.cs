/*
 * Sets up the main window at start-up. It shows a splash image, builds a device string from
 * hardware queries, and checks a stored uid/serialkey pair against that string; on a match it
 * calls verify(), otherwise it clears the pair and calls login(). It then loads a persisted
 * integer from the user's Documents folder, writing 1 there if the value cannot be read.
 * Write_Report copies an HTML template into local application data, replaces its {token}
 * placeholders with values from mExaminee, and shows the result in MyBrowser. Encrypt and Decrypt
 * are a matched TripleDES pair keyed from the hashkey resource, and the constructor's uid check
 * needs the uid to have been encrypted with that same key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StanfordBinet
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Borderless, disabled splash window whose background image is stretched to fill it; the
        /// constructor shows it before doing anything else.
        /// </summary>
        Window splashWindow = new Window { Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/StanfordBinet;component/Resources/binetlogo.jpg"))) { Stretch = Stretch.Fill }, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowStyle = WindowStyle.None, BorderThickness = new Thickness(0), ShowInTaskbar = false, IsEnabled = false, ResizeMode = ResizeMode.NoResize };
        /// <summary>
        /// The running application object cast to App; the as-cast leaves this null if the current
        /// application is of another type.
        /// </summary>
        App app = Application.Current as App;

        public int ID = 0;

        public bool D = false;
        public bool E = false;
        public bool B = false;
        public bool U = false;
        public bool G = false;
        public bool six = false;
        public bool two = false;
        public bool three = false;
        public bool seven = false;

        /// <summary>
        /// Processor ID followed by the C: volume serial number, set by RetrieveID; it stays null
        /// if that lookup fails, and the stored-pair check then compares the hashkey resource
        /// alone, since C# concatenates null as an empty string.
        /// </summary>
        public string deviceid { get; set; }

        private WebClient client = new WebClient();
        private string osname = "";

        /// <summary>
        /// Serial key and encrypted uid loaded from user settings by the constructor; the static
        /// Encrypt and Decrypt declare their own local key from the hashkey resource and never read
        /// this field.
        /// </summary>
        string key = "";
        string uid = "";

        public bool UserAgree = false;

        public List<string> ExamineesToDelete { get; set; }


        public bool disableall { get; set; }

        public bool DEBUG{ get; set; }
        /// <summary>
        /// Holds every value Write_Report puts into the template, so the report shows whatever this
        /// object contains at the moment Write_Report runs.
        /// </summary>
        public Examinee mExaminee = new Examinee();
        public ObservableCollection<Examinee> Examinees { get; set; }

        /// <summary>
        /// Order matters: deviceid must exist before the stored uid is checked, and
        /// InitializeComponent must run before MyBrowser and IDno are used. Each stage has its own
        /// empty catch, so a failure in one stage does not stop the next one from running.
        /// </summary>
        public MainWindow()
        {
            // Shown first so the image is on screen during the hardware queries and the
            // three-second wait below.
            splashWindow.Show();
            // Process-wide settings for later web requests, set before any connection is made so
            // they apply to it: send the Expect: 100-continue header and use TLS 1.2.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


            try
            {
                // Fills deviceid; RetrieveID catches its own errors, so this outer catch only
                // covers anything that escapes them.
                this.RetrieveID();
            }
            catch
            {

            }

            try
            {
                // The settings indexer returns object; a missing setting throws before ToString,
                // and uid and key then stay empty, which sends control to login() below.
                uid = Properties.Settings.Default["uid"].ToString();
                key = Properties.Settings.Default["serialkey"].ToString();
            }
            catch
            {

            }

            try
            {
                // Both values must be present; if either is empty the stored pair is ignored and
                // login() is called.
                if(uid!="" && key!="")
                {
                    // The uid is accepted only if it decrypts to exactly this machine's device
                    // string followed by the hashkey resource text. For example, with deviceid
                    // "P123V456" and resource text "K", the decrypted text must be "P123V456K", so
                    // a uid made on another machine fails. A uid that is not Base64, or fails to
                    // decrypt, throws instead, and the empty catch then skips both verify() and
                    // login().
                    if (deviceid + Properties.Resources.hashkey == Decrypt(uid, true))
                    {
                        verify();
                    }
                    else
                    {
                        // On a mismatch both settings are cleared and saved, so the stale pair is
                        // not checked again on the next start; control then goes to login().
                        Properties.Settings.Default["serialkey"] = "";
                        Properties.Settings.Default["uid"] = "";
                        Properties.Settings.Default.Save();
                        login();
                    }
                }
                else
                {
                    login();
                }
            }
            catch
            {


            }

            try
            {
                // Blocks this thread for 3000 ms before the window's XAML content is built.
                System.Threading.Thread.Sleep(3000);
                InitializeComponent();

                // MyBrowser exists only after InitializeComponent; turning drops off keeps files
                // dragged onto the browser from being opened in it.
                MyBrowser.AllowDrop = false;
            }
            catch
            {

            }

            string myDocumentsPath = "";
            try
            {

                myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\StanfordBinet Data";
                // Reads the int stored in ID.bin under the Documents folder and shows it in IDno;
                // a missing or unreadable file or folder falls through to the catch.
                ID = BinarySerialization.ReadFromBinaryFile<int>(myDocumentsPath + "\\\\ID.bin");
                IDno.Content = ID;
                

            }
            catch
            {

                try
                {
                    // Recovery path: create the folder (a no-op if it exists), write 1 and show
                    // it, so the first run starts at 1 and an existing but unreadable ID.bin is
                    // overwritten with 1. If GetFolderPath threw, myDocumentsPath is still empty,
                    // and these calls fail and are skipped.
                    Directory.CreateDirectory(myDocumentsPath);
                    BinarySerialization.WriteToBinaryFile<int>(myDocumentsPath + "\\\\ID.bin", 1);
                    ID = 1;
                    IDno.Content = ID;
                }
                catch
                {

                }
            }


        }


        /// <summary>
        /// Builds the report in three stages. First it copies the template to a folder under
        /// LocalApplicationData. Then it derives the rm1..rm8 display values, reads the copy back,
        /// replaces every token, writes the result over the copy and points MyBrowser at it. It
        /// reads Trust.Text and drives MyBrowser, so it must run on the UI thread after
        /// InitializeComponent.
        /// </summary>
        public void Write_Report()
        {
            string templatePath = AppDomain.CurrentDomain.BaseDirectory + "Resources/Report.htm";
            // CreateDirectory returns the folder unchanged if it already exists, so this line both
            // ensures the folder and gives its full path; it sits outside any try, so a failure
            // here reaches the caller.
            string reportPath = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+"\\StanfordBinet").FullName + "\\Report_Generated.html";
            try
            {
                // Each call starts from a fresh copy of the template. If the copy fails, the read
                // further down uses whatever file is already at reportPath, or throws if there is
                // none.
                File.WriteAllText(reportPath, File.ReadAllText(templatePath));
            }
            catch { }
            // Each rm value starts as the raw field text, which is kept if the adjustment below
            // throws.
            string rm1, rm2, rm3, rm4, rm5, rm6, rm7, rm8;
  
           
            rm1 = mExaminee.Examinee_total_degrees3_rm;
            rm2 = mExaminee.Examinee_total_degree3_rm;
            rm3 = mExaminee.Examinee_total_degree3_rm_2;
            rm4 = mExaminee.Examinee_st_total_3_rm;
            rm5 = mExaminee.Examinee_m_total_3_rm;
            rm6 = mExaminee.Examinee_sk_total_3_rm;
            rm7 = mExaminee.Examinee_bm_total_3_rm;
            rm8 = mExaminee.Examinee_za_total_3_rm;
            try
            {
                // The same rule applies to all eight fields. A value containing '<' or '>' has
                // those characters trimmed from both ends; otherwise it is parsed as an integer
                // and reduced by one. So "<5" gives "5", ">99" gives "99" and "37" gives "36".
                // Text such as "abc" throws FormatException and a null field throws on Contains;
                // both are caught and the raw value is kept.
                if (mExaminee.Examinee_total_degrees3_rm.Contains('<') ||
                    mExaminee.Examinee_total_degrees3_rm.Contains('>'))
                {
                    // Trim removes only leading and trailing marks, so a '<' in the middle of the
                    // text stays in the result.
                    rm1 = mExaminee.Examinee_total_degrees3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    // Convert.ToInt32 also throws on overflow, for example "3000000000", and the
                    // raw text is then kept; "0" becomes "-1".
                    rm1 = (Convert.ToInt32(mExaminee.Examinee_total_degrees3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            


            try
            {
                if (mExaminee.Examinee_total_degree3_rm.Contains('<') ||
                    mExaminee.Examinee_total_degree3_rm.Contains('>'))
                {
                    rm2 = mExaminee.Examinee_total_degree3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm2 = (Convert.ToInt32(mExaminee.Examinee_total_degree3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            try
            {
                if (mExaminee.Examinee_total_degree3_rm_2.Contains('<') ||
                    mExaminee.Examinee_total_degree3_rm_2.Contains('>'))
                {
                    rm3 = mExaminee.Examinee_total_degree3_rm_2.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm3 = (Convert.ToInt32(mExaminee.Examinee_total_degree3_rm_2) - 1).ToString();
                }

            }
            catch
            {

            }


            try
            {
                if (mExaminee.Examinee_st_total_3_rm.Contains('<') ||
                    mExaminee.Examinee_st_total_3_rm.Contains('>'))
                {
                    rm4 = mExaminee.Examinee_st_total_3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm4 = (Convert.ToInt32(mExaminee.Examinee_st_total_3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            try
            {
                if (mExaminee.Examinee_m_total_3_rm.Contains('<') ||
                    mExaminee.Examinee_m_total_3_rm.Contains('>'))
                {
                    rm5 = mExaminee.Examinee_m_total_3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm5 = (Convert.ToInt32(mExaminee.Examinee_m_total_3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            try
            {
                if (mExaminee.Examinee_sk_total_3_rm.Contains('<') ||
                    mExaminee.Examinee_sk_total_3_rm.Contains('>'))
                {
                    rm6 = mExaminee.Examinee_sk_total_3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm6 = (Convert.ToInt32(mExaminee.Examinee_sk_total_3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            try
            {
                if (mExaminee.Examinee_bm_total_3_rm.Contains('<') ||
                    mExaminee.Examinee_bm_total_3_rm.Contains('>'))
                {
                    rm7 = mExaminee.Examinee_bm_total_3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm7 = (Convert.ToInt32(mExaminee.Examinee_bm_total_3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            try
            {
                if (mExaminee.Examinee_za_total_3_rm.Contains('<') ||
                    mExaminee.Examinee_za_total_3_rm.Contains('>'))
                {
                    rm8 = mExaminee.Examinee_za_total_3_rm.Trim(new char[] { '<', '>' });
                }
                else
                {
                    rm8 = (Convert.ToInt32(mExaminee.Examinee_za_total_3_rm) - 1).ToString();
                }

            }
            catch
            {

            }
            // Each Replace swaps every occurrence of a token, matched by exact, case-sensitive
            // text, so a template token spelled differently is left as it stands; a null value
            // removes the token. The {rm1}..{rm8} tokens get the adjusted values, while the
            // {..._rm} tokens get the raw fields.
            string report = File.ReadAllText(reportPath).
                Replace("{examiner_name}", mExaminee.Examiner_Name).
                Replace("{examinee_name}", mExaminee.Examinee_Name).
                Replace("{examiner_relative}", mExaminee.Examinee_Relative).
                Replace("{examinee_gender}", mExaminee.Examinee_Gender).
                Replace("{examinee_class}", mExaminee.Examinee_Class).

                Replace("{test_day}", mExaminee.Examinee_TestDay).
                Replace("{test_month}", mExaminee.Examinee_TestMonth).
                Replace("{test_year}", mExaminee.Examinee_TestYear).

                Replace("{birth_day}", mExaminee.Examinee_BirthDay).
                Replace("{birth_month}", mExaminee.Examinee_BirthMonth).
                Replace("{birth_year}", mExaminee.Examinee_BirthYear).

                Replace("{age_day}", mExaminee.Examinee_AgeDay).
                Replace("{age_month}", mExaminee.Examinee_AgeMonth).
                Replace("{age_year}", mExaminee.Examinee_AgeYear).

                Replace("{last_test}", "").

                //Table Data
                Replace("{birth_day}", mExaminee.Examinee_BirthDay).
                Replace("{Examinee_bm1}", mExaminee.Examinee_bm1).
                Replace("{Examinee_bm2}", mExaminee.Examinee_bm2).
                Replace("{Examinee_bm3}", mExaminee.Examinee_bm3).
                Replace("{Examinee_bm4}", mExaminee.Examinee_bm4).
                Replace("{Examinee_bm5}", mExaminee.Examinee_bm5).
                Replace("{Examinee_bm6}", mExaminee.Examinee_bm6).
                Replace("{Examinee_za1}", mExaminee.Examinee_za1).
                Replace("{Examinee_za2}", mExaminee.Examinee_za2).
                Replace("{Examinee_za3}", mExaminee.Examinee_za3).
                Replace("{Examinee_za4}", mExaminee.Examinee_za4).
                Replace("{Examinee_za5}", mExaminee.Examinee_za5).
                Replace("{Examinee_za6}", mExaminee.Examinee_za6).
                Replace("{Examinee_m2}", mExaminee.Examinee_m2).
                Replace("{Examinee_m3}", mExaminee.Examinee_m3).
                Replace("{Examinee_m4}", mExaminee.Examinee_m4).
                Replace("{Examinee_m5}", mExaminee.Examinee_m5).
                Replace("{Examinee_m6}", mExaminee.Examinee_m6).
                Replace("{Examinee_sk2}", mExaminee.Examinee_sk2).
                Replace("{Examinee_sk3}", mExaminee.Examinee_sk3).
                Replace("{Examinee_sk4}", mExaminee.Examinee_sk4).
                Replace("{Examinee_sk5}", mExaminee.Examinee_sk5).
                Replace("{Examinee_sk6}", mExaminee.Examinee_sk6).
                Replace("{Examinee_st_total}", mExaminee.Examinee_st_total).
                Replace("{Examinee_m_total}", mExaminee.Examinee_m_total).
                Replace("{Examinee_sk_total}", mExaminee.Examinee_sk_total).
                Replace("{Examinee_bm_total}", mExaminee.Examinee_bm_total).
                Replace("{Examinee_za_total}", mExaminee.Examinee_za_total).
                Replace("{Examinee_st_degree}", mExaminee.Examinee_st_degree).
                Replace("{Examinee_m_degree}", mExaminee.Examinee_m_degree).
                Replace("{Examinee_sk_degree}", mExaminee.Examinee_sk_degree).
                Replace("{Examinee_bm_degree}", mExaminee.Examinee_bm_degree).
                Replace("{Examinee_za_degree}", mExaminee.Examinee_za_degree).
                Replace("{Examinee_total_degree}", mExaminee.Examinee_total_degree).

                Replace("{Examinee_st2_2}", mExaminee.Examinee_st2_2).
                Replace("{Examinee_st3_2}", mExaminee.Examinee_st3_2).
                Replace("{Examinee_st4_2}", mExaminee.Examinee_st4_2).
                Replace("{Examinee_st5_2}", mExaminee.Examinee_st5_2).
                Replace("{Examinee_st6_2}", mExaminee.Examinee_st6_2).
                Replace("{Examinee_sk2_2}", mExaminee.Examinee_sk2_2).
                Replace("{Examinee_sk3_2}", mExaminee.Examinee_sk3_2).
                Replace("{Examinee_sk4_2}", mExaminee.Examinee_sk4_2).
                Replace("{Examinee_sk5_2}", mExaminee.Examinee_sk5_2).
                Replace("{Examinee_sk6_2}", mExaminee.Examinee_sk6_2).
                Replace("{Examinee_bm2_2}", mExaminee.Examinee_bm2_2).
                Replace("{Examinee_bm3_2}", mExaminee.Examinee_bm3_2).
                Replace("{Examinee_bm4_2}", mExaminee.Examinee_bm4_2).
                Replace("{Examinee_bm5_2}", mExaminee.Examinee_bm5_2).
                Replace("{Examinee_bm6_2}", mExaminee.Examinee_bm6_2).
                Replace("{Examinee_za2_2}", mExaminee.Examinee_za2_2).
                Replace("{Examinee_za3_2}", mExaminee.Examinee_za3_2).
                Replace("{Examinee_za4_2}", mExaminee.Examinee_za4_2).
                Replace("{Examinee_za5_2}", mExaminee.Examinee_za5_2).
                Replace("{Examinee_za6_2}", mExaminee.Examinee_za6_2).
                Replace("{Examinee_m_total_2}", mExaminee.Examinee_m_total_2).
                Replace("{Examinee_st_total_2}", mExaminee.Examinee_st_total_2).
                Replace("{Examinee_sk_total_2}", mExaminee.Examinee_sk_total_2).
                Replace("{Examinee_bm_total_2}", mExaminee.Examinee_bm_total_2).
                Replace("{Examinee_za_total_2}", mExaminee.Examinee_za_total_2).
                Replace("{Examinee_m_degree_2}", mExaminee.Examinee_m_degree_2).
                Replace("{Examinee_st_degree_2}", mExaminee.Examinee_st_degree_2).
                Replace("{Examinee_sk_degree_2}", mExaminee.Examinee_sk_degree_2).
                Replace("{Examinee_bm_degree_2}", mExaminee.Examinee_bm_degree_2).
                Replace("{Examinee_za_degree_2}", mExaminee.Examinee_za_degree_2).
                Replace("{Examinee_total_degree_2}", mExaminee.Examinee_total_degree_2).

                Replace("{Examinee_total_degrees_1}", mExaminee.Examinee_total_degrees_1).
                Replace("{Examinee_total_degrees_2}", mExaminee.Examinee_total_degrees_2).
                Replace("{Examinee_total_degrees_3}", mExaminee.Examinee_total_degrees_3).
                Replace("{Examinee_total_degrees_4}", mExaminee.Examinee_total_degrees_4).
                Replace("{Examinee_total_degrees_5}", mExaminee.Examinee_total_degrees_5).


                Replace("{Examinee_total_degrees3_percent}", mExaminee.Examinee_total_degrees3_percent).
                Replace("{Examinee_total_degree3_percent}", mExaminee.Examinee_total_degree3_percent).
                Replace("{Examinee_total_degree3_percent_2}", mExaminee.Examinee_total_degree3_percent_2).
                Replace("{Examinee_st_total_3_percent}", mExaminee.Examinee_st_total_3_percent).
                Replace("{Examinee_m_total_3_percent}", mExaminee.Examinee_m_total_3_percent).
                Replace("{Examinee_sk_total_3_percent}", mExaminee.Examinee_sk_total_3_percent).
                Replace("{Examinee_bm_total_3_percent}", mExaminee.Examinee_bm_total_3_percent).
                Replace("{Examinee_za_total_3_percent}", mExaminee.Examinee_za_total_3_percent).

                Replace("{Examinee_total_degrees3_rm}", mExaminee.Examinee_total_degrees3_rm).
                Replace("{Examinee_total_degree3_rm}", mExaminee.Examinee_total_degree3_rm).
                Replace("{Examinee_total_degree3_rm_2}", mExaminee.Examinee_total_degree3_rm_2).
                Replace("{Examinee_st_total_3_rm}", mExaminee.Examinee_st_total_3_rm).
                Replace("{Examinee_m_total_3_rm}", mExaminee.Examinee_m_total_3_rm).
                Replace("{Examinee_sk_total_3_rm}", mExaminee.Examinee_sk_total_3_rm).
                Replace("{Examinee_bm_total_3_rm}", mExaminee.Examinee_bm_total_3_rm).
                Replace("{Examinee_za_total_3_rm}", mExaminee.Examinee_za_total_3_rm).

                Replace("{Examinee_total_degrees3_from}", mExaminee.Examinee_total_degrees3_from).
                Replace("{Examinee_total_degrees3_to}", mExaminee.Examinee_total_degrees3_to).
                Replace("{Examinee_total_degree3_from}", mExaminee.Examinee_total_degree3_from).
                Replace("{Examinee_total_degree3_to}", mExaminee.Examinee_total_degree3_to).
                Replace("{Examinee_total_degree3_2_from}", mExaminee.Examinee_total_degree3_2_from).
                Replace("{Examinee_total_degree3_2_to}", mExaminee.Examinee_total_degree3_2_to).
                Replace("{Examinee_st_total_3_from}", mExaminee.Examinee_st_total_3_from).
                Replace("{Examinee_st_total_3_to}", mExaminee.Examinee_st_total_3_to).
                Replace("{Examinee_m_total_3_from}", mExaminee.Examinee_m_total_3_from).
                Replace("{Examinee_m_total_3_to}", mExaminee.Examinee_m_total_3_to).
                Replace("{Examinee_sk_total_3_from}", mExaminee.Examinee_sk_total_3_from).
                Replace("{Examinee_sk_total_3_to}", mExaminee.Examinee_sk_total_3_to).
                Replace("{Examinee_bm_total_3_from}", mExaminee.Examinee_bm_total_3_from).
                Replace("{Examinee_bm_total_3_to}", mExaminee.Examinee_bm_total_3_to).
                Replace("{Examinee_za_total_3_from}", mExaminee.Examinee_za_total_3_from).
                Replace("{Examinee_za_total_3_to}", mExaminee.Examinee_za_total_3_to).

                Replace("{rm1}", rm1).
Replace("{rm2}", rm2).
Replace("{rm3}", rm3).
Replace("{rm4}", rm4).
Replace("{rm5}", rm5).
Replace("{rm6}", rm6).
Replace("{rm7}", rm7).
Replace("{rm8}", rm8).




Replace("{trust}", Trust.Text);
            // Overwrites the template copy with the filled-in report.
            File.WriteAllText(reportPath, report);

            // A Uri built from an absolute path is a file URI, so the browser control loads the
            // local report file.
            MyBrowser.Navigate(new Uri(reportPath));



        }
        /// <summary>
        /// Parses s as a 32-bit integer and returns 0 for anything TryParse rejects. "12" gives 12,
        /// while "abc", null, "" and "3000000000" all give 0, so a real 0 cannot be told apart from
        /// a failed parse.
        /// </summary>
        public static Int32 StrToIntDef(string s)
        {
            int result;
            if (Int32.TryParse(s, out result))
                return result;
            else
                return 0;
        }
        /// <summary>
        /// Queries WMI for the OS name and for the parts of deviceid; the two separate try blocks
        /// keep a failed OS query from stopping the device string from being built.
        /// </summary>
        private void RetrieveID()
        {
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                // FirstOrDefault yields null when no row comes back, and ToString on it then
                // throws, which leaves osname as it was.
                osname = (query.Get().Cast<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).FirstOrDefault()).ToString();

            }
            catch { }

            try
            {
                // Replaces a null osname with "Unknown" before the hardware queries.
                osname = (osname != null ? osname : "Unknown");
                string CPUID = String.Empty;
                ManagementClass managClass = new ManagementClass("win32_processor");
                ManagementObjectCollection managCollec = managClass.GetInstances();
                foreach (ManagementObject managObj in managCollec)
                {
                    // Takes the processorID of the first processor instance only; the break skips
                    // any others. A null property value throws here and leaves deviceid unset.
                    CPUID = managObj.Properties["processorID"].Value.ToString();
                    break;
                }
                string drive = "C";
                // Binds to the C: logical disk by its key; Get loads its properties and throws if
                // there is no such drive, which skips the assignment below.
                ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
                dsk.Get();
                string volumeSerial = dsk["VolumeSerialNumber"].ToString();
                // The two parts are joined without a separator, so "P123" and "V456" give
                // "P123V456".
                deviceid = CPUID + volumeSerial;

            }
            catch { }
        }
        /// <summary>
        /// Returns the Base64 text of the TripleDES ciphertext of the UTF-8 input, keyed from the
        /// hashkey resource. With useHashing the key is the 16-byte MD5 digest of the resource
        /// text, which TripleDES uses as a two-part key. Without it the raw UTF-8 bytes are used,
        /// and they must be 16 or 24 bytes long or setting Key throws. Decrypt reverses this only
        /// when it is called with the same useHashing value.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);


            var appSettingsReader = new AppSettingsReader();

            string key = Properties.Resources.hashkey;
                                                      //If hashing use get hashcode regards to your key
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                //Always release the resources and flush data
                //of the Cryptographic service provide. Best Practice

                hashmd5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            var tdes = new TripleDESCryptoServiceProvider();
            //set the secret key for the tripleDES algorithm
            tdes.Key = keyArray;
            //mode of operation. there are other 4 modes. 
            //We choose ECB(Electronic code Book)
            tdes.Mode = CipherMode.ECB;
            //padding mode(if any extra byte added)

            tdes.Padding = PaddingMode.PKCS7;

            // PKCS7 pads to the 8-byte block size: a 5-byte input becomes 8 ciphertext bytes (12
            // Base64 characters), and an 8-byte input gains a full pad block, giving 16 bytes (24
            // characters).
            ICryptoTransform cTransform = tdes.CreateEncryptor();
            //transform the specified region of bytes array to resultArray
            byte[] resultArray =
              cTransform.TransformFinalBlock(toEncryptArray, 0,
              toEncryptArray.Length);
            //Release resources held by TripleDes Encryptor
            tdes.Clear();
            //Return the encrypted data into unreadable string format
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// This method is used to convert Base64 TripleDES encrypted text
        /// back into normal text.
        /// </summary>
        /// <param name="cipherString"></param>
        /// <param name="useHashing"></param>
        /// <returns>
        /// The result would be decrypted text 
        /// </returns>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            // The FromBase64String call below throws FormatException for text that is not valid
            // Base64, before any key is derived.
            byte[] keyArray;
            //get the byte code of the string

            byte[] toEncryptArray = Convert.FromBase64String(cipherString);

            var appSettingsReader = new AppSettingsReader();
            //Get the key from the resources
            string key = Properties.Resources.hashkey;

            // Must match the useHashing value used when encrypting, because the two branches
            // derive different keys from the same resource text.
            if (useHashing)
            {
                //if hashing was used get the hash code with regards to your key
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                //release any resource held by the MD5CryptoServiceProvider

                hashmd5.Clear();
            }
            else
            {
                //if hashing was not implemented get the byte code of the key
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            //set the secret key for the tripleDES algorithm
            tdes.Key = keyArray;
            //mode of operation. there are other 4 modes.
            //We choose ECB(Electronic code Book)

            tdes.Mode = CipherMode.ECB;
            //padding mode(if any extra byte added)
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // With the wrong key or damaged input, the padding check usually fails and throws
            // CryptographicException; otherwise it yields text that does not match, which is how
            // the constructor's uid comparison fails.
            byte[] resultArray = cTransform.TransformFinalBlock(
                                 toEncryptArray, 0, toEncryptArray.Length);
            //Release resources held by TripleDes Encryptor                
            tdes.Clear();
            //return the Clear decrypted TEXT
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        private void TestDate_Changed(object sender, SelectionChangedEventArgs e)
        {
            
        }
    }
}
