/*
 * Copies the examinee form into an Examinee object and writes it as a binary file under the user's
 * Documents folder, named by a running ID kept in ID.bin. It can also load such a file back into
 * the same controls and show it read-only. New_Test reads the next ID and resets the form,
 * Save_Data writes the record and advances ID.bin, and View_Test refills the controls from a
 * chosen file. Activation sends the entered code, device id and OS details to a web service
 * through the shared client field; check and verify each wire their own completion handler, which
 * unlocks the tabs on success or shows the server message otherwise. The remaining handlers scroll
 * the page, filter typed digits, rerun the totals when a selection changes, and put a disclaimer
 * in front of the report tab until UserAgree is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Management;
using WPFCustomMessageBox;

namespace StanfordBinet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Scrolls the main ScrollViewer by a third of the wheel delta, so the page moves at a
        /// slower pace than the raw delta would give.
        /// </summary>
        private void WrapPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The division is on integers: one notch of 120 gives 40, so an offset of 300 becomes
            // 260 on wheel-up and 340 on wheel-down. The delta is subtracted because a positive
            // delta means the wheel turned away from the user, which should move the page up.
            mainscrollviewer.ScrollToVerticalOffset(mainscrollviewer.VerticalOffset - e.Delta / 3);
        }
        /// <summary>
        /// Builds a fresh Examinee from every form control, then saves it as &lt;ID&gt;.bin and
        /// moves ID.bin on to ID + 1. Any exception while reading the controls lands in the outer
        /// catch, which reports that scores are missing. A failure while writing is caught
        /// separately, so the user sees a save error instead.
        /// </summary>
        private void Save_Data(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each FirstInline is cast with as, so an inline that is not a Run, or a missing
                // one, becomes null and throws on .Text. New_Test and View_Test fill these inlines
                // with a single string, which WPF wraps in a Run, so the cast holds after either
                // of them.
                mExaminee = new Examinee();

                //get age and test dates
                mExaminee.Examinee_Age = "السنة : " + (AgeYear.Inlines.FirstInline as Run).Text + " الشهور : " + (AgeMonth.Inlines.FirstInline as Run).Text + " الايام : " + (AgeDay.Inlines.FirstInline as Run).Text;
                // The combined strings join the three date parts with Arabic labels for display.
                // The separate parts stored below are what View_Test puts back into the inlines.
                mExaminee.Examinee_BirthDate = "سنة : " + (BirthYear.Inlines.FirstInline as Run).Text + " شهر : " + (BirthMonth.Inlines.FirstInline as Run).Text + " يوم : " + (BirthDay.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_TestDate = "سنة : " + (TestYear.Inlines.FirstInline as Run).Text + " شهر : " + (TestMonth.Inlines.FirstInline as Run).Text + " يوم : " + (TestDay.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_AgeYear = (AgeYear.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_AgeMonth = (AgeMonth.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_AgeDay = (AgeDay.Inlines.FirstInline as Run).Text;

                mExaminee.Examinee_TestYear = (TestYear.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_TestMonth = (TestMonth.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_TestDay = (TestDay.Inlines.FirstInline as Run).Text;

                mExaminee.Examinee_BirthYear = (BirthYear.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_BirthMonth= (BirthMonth.Inlines.FirstInline as Run).Text;
                mExaminee.Examinee_BirthDay = (BirthDay.Inlines.FirstInline as Run).Text;

                mExaminee.Examinee_Relative = Examinee_Relative_Txt.Text;
                mExaminee.Examinee_Class = Examinee_Class_txt.Text;
                mExaminee.Examinee_Gender = Examinee_Gender_txt.Text;
                // In this code ID is set from ID.bin by New_Test and View_Test. It becomes both
                // the stored ID and the file name used below.
                mExaminee.Examinee_ID = ID.ToString();
                mExaminee.Examinee_IDCard = Examinee_ID_txt.Text;
                mExaminee.Examinee_Name = examinee_name_txt.Text;
                mExaminee.Examinee_School = Examinee_School_txt.Text;
                mExaminee.Examiner_Name = examiner_name_txt.Text;
                mExaminee.Examinee_st_total = st_total.Text;
                mExaminee.Examinee_m_total = m_total.Text;
                mExaminee.Examinee_sk_total = sk_total.Text;
                mExaminee.Examinee_bm_total = bm_total.Text;
                mExaminee.Examinee_za_total = za_total.Text;
                mExaminee.Examinee_bm1 = bm1.Text;
                mExaminee.Examinee_bm2 = bm2.Text;
                mExaminee.Examinee_bm3 = bm3.Text;
                mExaminee.Examinee_bm4 = bm4.Text;
                mExaminee.Examinee_bm5 = bm5.Text;
                mExaminee.Examinee_bm6 = bm6.Text;
                mExaminee.Examinee_m2 = m2.Text;
                mExaminee.Examinee_m3 = m3.Text;
                mExaminee.Examinee_m4 = m4.Text;
                mExaminee.Examinee_m5 = m5.Text;
                mExaminee.Examinee_m6 = m6.Text;
                mExaminee.Examinee_sk2 = sk2.Text;
                mExaminee.Examinee_sk3 = sk3.Text;
                mExaminee.Examinee_sk4 = sk4.Text;
                mExaminee.Examinee_sk5 = sk5.Text;
                mExaminee.Examinee_sk6 = sk6.Text;
                mExaminee.Examinee_za1 = za1.Text;
                mExaminee.Examinee_za2 = za2.Text;
                mExaminee.Examinee_za3 = za3.Text;
                mExaminee.Examinee_za4 = za4.Text;
                mExaminee.Examinee_za5 = za5.Text;
                mExaminee.Examinee_za6 = za6.Text;
                mExaminee.Examinee_st_degree = st_degree.Text;
                mExaminee.Examinee_bm_degree = bm_degree.Text;
                mExaminee.Examinee_m_degree = m_degree.Text;
                mExaminee.Examinee_sk_degree = sk_degree.Text;
                mExaminee.Examinee_za_degree = za_degree.Text;
                mExaminee.Examinee_total_degree = total_degree.Text;
                //second test start
                mExaminee.Examinee_st2_2 = st2_2.Text;
                mExaminee.Examinee_st3_2 = st3_2.Text;
                mExaminee.Examinee_st4_2 = st4_2.Text;
                mExaminee.Examinee_st5_2 = st5_2.Text;
                mExaminee.Examinee_st6_2 = st6_2.Text;
                mExaminee.Examinee_sk2_2 = sk2_2.Text;
                mExaminee.Examinee_sk3_2 = sk3_2.Text;
                mExaminee.Examinee_sk4_2 = sk4_2.Text;
                mExaminee.Examinee_sk5_2 = sk5_2.Text;
                mExaminee.Examinee_sk6_2 = sk6_2.Text;
                mExaminee.Examinee_bm2_2 = bm2_2.Text;
                mExaminee.Examinee_bm3_2 = bm3_2.Text;
                mExaminee.Examinee_bm4_2 = bm4_2.Text;
                mExaminee.Examinee_bm5_2 = bm5_2.Text;
                mExaminee.Examinee_bm6_2 = bm6_2.Text;
                mExaminee.Examinee_za2_2 = za2_2.Text;
                mExaminee.Examinee_za3_2 = za3_2.Text;
                mExaminee.Examinee_za4_2 = za4_2.Text;
                mExaminee.Examinee_za5_2 = za5_2.Text;
                mExaminee.Examinee_za6_2 = za6_2.Text;
                mExaminee.Examinee_st_total_2 = st_total_2.Text;
                mExaminee.Examinee_m_total_2 = m_total_2.Text;
                mExaminee.Examinee_sk_total_2 = sk_total_2.Text;
                mExaminee.Examinee_bm_total_2 = bm_total_2.Text;
                mExaminee.Examinee_za_total_2 = za_total_2.Text;
                mExaminee.Examinee_st_degree_2 = st_degree_2.Text;
                mExaminee.Examinee_sk_degree_2 = sk_degree_2.Text;
                mExaminee.Examinee_bm_degree_2 = bm_degree_2.Text;
                mExaminee.Examinee_m_degree_2 = m_degree_2.Text;
                mExaminee.Examinee_za_degree_2 = za_degree_2.Text;
                mExaminee.Examinee_total_degree_2 = total_degree_2.Text;
                //second test end
                //ستانفورد بينيه - مقياس ص 26
                mExaminee.Examinee_total_degrees_1 = total_degrees_1.Text;
                mExaminee.Examinee_total_degrees_2 = total_degrees_2.Text;
                mExaminee.Examinee_total_degrees_3 = total_degrees_3.Text;
                mExaminee.Examinee_total_degrees_4 = total_degrees_4.Text;
                mExaminee.Examinee_total_degrees_5 = total_degrees_5.Text;
                mExaminee.Examinee_total_degree3 = total_degree3.Text;
                mExaminee.Examinee_total_degree3_percent = total_degree3_percent.Text;
                mExaminee.Examinee_total_degree3_rm = total_degree3_rm.Text;
                // Labels are read through Content.ToString(), so a label whose Content is null
                // throws and ends in the outer catch with the missing-scores message.
                mExaminee.Examinee_total_degree3_from = total_degree3_from.Content.ToString();
                mExaminee.Examinee_total_degree3_to = total_degree3_to.Content.ToString();
                mExaminee.Examinee_total_degree3_2 = total_degree3_2.Text;
                mExaminee.Examinee_total_degree3_percent_2 = total_degree3_2_percent.Text;
                mExaminee.Examinee_total_degree3_rm_2 = total_degree3_2_rm.Text;
                mExaminee.Examinee_total_degree3_2_from = total_degree3_2_from.Content.ToString();
                mExaminee.Examinee_total_degree3_2_to = total_degree3_2_to.Content.ToString();
                mExaminee.Examinee_total_degrees3 = total_degrees3.Text;
                mExaminee.Examinee_total_degrees3_percent = total_degrees3_percent.Text;
                mExaminee.Examinee_total_degrees3_rm = total_degrees3_rm.Text;
                mExaminee.Examinee_total_degrees3_from = total_degrees3_from.Content.ToString();
                mExaminee.Examinee_total_degrees3_to = total_degrees3_to.Content.ToString();

                mExaminee.Examinee_st_total_3 = st_total_3.Text;
                mExaminee.Examinee_st_total_3_percent = st_total_3_percent.Text;
                mExaminee.Examinee_st_total_3_rm = st_total_3_rm.Text;
                mExaminee.Examinee_st_total_3_from = st_total_3_from.Content.ToString();
                mExaminee.Examinee_st_total_3_to = st_total_3_to.Content.ToString();

                mExaminee.Examinee_m_total_3 = m_total_3.Text;
                mExaminee.Examinee_m_total_3_percent = m_total_3_percent.Text;
                mExaminee.Examinee_m_total_3_rm = m_total_3_rm.Text;
                mExaminee.Examinee_m_total_3_from = m_total_3_from.Content.ToString();
                mExaminee.Examinee_m_total_3_to = m_total_3_to.Content.ToString();

                mExaminee.Examinee_sk_total_3 = sk_total_3.Text;
                mExaminee.Examinee_sk_total_3_percent = sk_total_3_percent.Text;
                mExaminee.Examinee_sk_total_3_rm = sk_total_3_rm.Text;
                mExaminee.Examinee_sk_total_3_from = sk_total_3_from.Content.ToString();
                mExaminee.Examinee_sk_total_3_to = sk_total_3_to.Content.ToString();

                mExaminee.Examinee_bm_total_3 = bm_total_3.Text;
                mExaminee.Examinee_bm_total_3_percent = bm_total_3_percent.Text;
                mExaminee.Examinee_bm_total_3_rm = bm_total_3_rm.Text;
                mExaminee.Examinee_bm_total_3_from = bm_total_3_from.Content.ToString();
                mExaminee.Examinee_bm_total_3_to = bm_total_3_to.Content.ToString();

                mExaminee.Examinee_za_total_3 = za_total_3.Text;
                mExaminee.Examinee_za_total_3_percent = za_total_3_percent.Text;
                mExaminee.Examinee_za_total_3_rm = za_total_3_rm.Text;
                mExaminee.Examinee_za_total_3_from = za_total_3_from.Content.ToString();
                mExaminee.Examinee_za_total_3_to = za_total_3_to.Content.ToString();

                mExaminee.Examinee_DA_Total = DA_Total.Text;
                mExaminee.Examinee_DA_Percent = DA_Percent.Text;
                mExaminee.Examinee_DA_rm = DA_rm.Text;
                mExaminee.Examinee_DA_from = DA_from.Content.ToString();
                mExaminee.Examinee_DA_to = DA_to.Content.ToString();

                //for edit data
                mExaminee.BirthSelectedDate = BirthDate.SelectedDate.Value;
                // SelectedDate.Value throws when a date picker is empty. A save without both dates
                // therefore ends in the outer catch and writes nothing.
                mExaminee.TestSelectedDate = TestDate.SelectedDate.Value;

                // Tab4 is enabled here, before the write, so it stays enabled even if the write
                // below fails.
                Tab4.IsEnabled = true;

                try
                {
                    // SpecialFolder.Personal resolves to the user's Documents folder. Records live
                    // in its StanfordBinet Data subfolder, which New_Test creates when ID.bin
                    // can't be read.
                    string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                    // The verbatim strings keep the doubled backslashes as written, and Windows
                    // path parsing treats repeated separators as one. The record is written first
                    // and the counter second, so after saving record 7, ID.bin holds 8 as the next
                    // free number.
                    BinarySerialization.WriteToBinaryFile<Examinee>(path + string.Format(@"\\StanfordBinet Data\\{0}.bin", ID), mExaminee);
                    BinarySerialization.WriteToBinaryFile<int>(path + @"\\StanfordBinet Data\\ID.bin", (ID + 1));

                    MessageBox.Show("!تم حفظ البيانات بنجاح");

                }
                catch (Exception)
                {
                    // Only write errors reach this catch. The record and counter may be absent or
                    // partly written, and the form keeps its values so the user can retry.
                    MessageBox.Show("!خطأ في حفظ البيانات");

                }

            }
            catch
            {
                // Reached on any exception from the control reads above, such as an empty date
                // picker or a null label, before anything is written.
                MessageBox.Show("من فضلك املأ جميع الدرجات المطلوبة للاختبار");
            }

        }

        /// <summary>
        /// Starts a blank examination. It loads the next free ID from ID.bin, clears the form,
        /// restores the placeholders, shows the new-test controls and returns to the first tab with
        /// Tab2 and Tab4 disabled. The ID is not advanced here; only Save_Data writes ID + 1, so
        /// repeated New_Test calls without a save show the same number.
        /// </summary>
        private void New_Test(object sender, RoutedEventArgs e)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\StanfordBinet Data";

            try
            {
                // Any failure to read ID.bin, including a missing folder or file on first run, is
                // handled as a fresh start. The folder is created (nothing happens if it already
                // exists), the counter is written as 1, and numbering starts at 1.
                ID = BinarySerialization.ReadFromBinaryFile<int>(path + @"\\ID.bin");
                IDno.Content = ID;
            }
            catch
            {
                System.IO.Directory.CreateDirectory(path);
                BinarySerialization.WriteToBinaryFile<int>(path + @"\\ID.bin", 1);
                ID = 1;
                IDno.Content = ID;
            }

            
            foreach(TextBox box in FindLogicalChildren<TextBox>(Tab1))
            {
                box.Clear();
            }

            foreach (DatePicker date in FindLogicalChildren<DatePicker>(Tab1))
            {
                date.SelectedDate = new DateTime?();
            }

            foreach (TextBox box in FindLogicalChildren<TextBox>(Tab2))
            {
                box.Clear();
            }
            
            foreach (RichTextBox richTextBox in FindLogicalChildren<RichTextBox>(Tab2))
            {
                richTextBox.Document.Blocks.Clear();
            }

            // The date parts are reset to a single "-" rather than left empty. Save_Data reads
            // FirstInline as a Run and would throw on an empty inline collection; adding a string
            // creates that Run.
            AgeYear.Inlines.Clear();
            AgeMonth.Inlines.Clear();
            AgeDay.Inlines.Clear();

            TestYear.Inlines.Clear();
            TestMonth.Inlines.Clear();
            TestDay.Inlines.Clear();

            BirthDay.Inlines.Clear();
            BirthMonth.Inlines.Clear();
            BirthYear.Inlines.Clear();

            AgeYear.Inlines.Add("-");
            AgeMonth.Inlines.Add("-");
            AgeDay.Inlines.Add("-");

            TestYear.Inlines.Add("-");
            TestMonth.Inlines.Add("-");
            TestDay.Inlines.Add("-");
            
            BirthDay.Inlines.Add("-");
            BirthMonth.Inlines.Add("-");
            BirthYear.Inlines.Add("-");

            testbtn.Visibility = Visibility.Visible;
            IDTxt.Visibility = Visibility.Visible;
            IDno.Visibility = Visibility.Visible;

            // The gender selector is cleared on its own because it is set through SelectedValue,
            // not as a TextBox, so the loops above do not reach it.
            Examinee_Gender_txt.SelectedValue = null;
            MainTabControl.SelectedIndex = 0;

            Tab2.IsEnabled = false;
            Tab4.IsEnabled = false;

            try
            {
                // Focus is wrapped so that a failure to move focus never stops the reset before
                // EnableAllControls runs.
                examinee_name_txt.Focus();
            }
            catch { }

            EnableAllControls();
        }

        private void Exit_App(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Starts online activation with the typed code; an empty code does nothing. The button is
        /// hidden and the box disabled while the request is pending, and checkserial shows them
        /// again when activation fails. Here key holds the plain code, unlike the encrypted form
        /// that verify decrypts.
        /// </summary>
        private void Activate(object sender, RoutedEventArgs e)
        {
                if (code.Text == "" || code.Text == null)
                {
                    return;
                }

                activatebtn.Visibility = Visibility.Collapsed;

                code.IsEnabled = false;
                
                key = code.Text;

                check();
        }

        /// <summary>
        /// Sends the code, device id, OS name and OS version as query parameters to the check
        /// endpoint and routes the reply to checkserial.
        /// </summary>
        private void check()
        {
                client.DownloadStringAsync(new System.Uri("https://activation.example/feeds/check.php?book_id=7&code=" + key + "&uuid=" + deviceid + "&model=" + osname + "&os=" + System.Environment.OSVersion));
                // The handler is removed before it is added, so repeated attempts on the shared
                // client never attach checkserial twice and run it more than once per reply.
                client.DownloadStringCompleted -= new DownloadStringCompletedEventHandler(checkserial);
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(checkserial);
        }

        /// <summary>
        /// Reads the server's JSON reply; a true "success" field means the code was accepted.
        /// Reading e.Result throws when the download failed, so network errors end in the catch
        /// with the connection message. Unparsable JSON or a missing field ends there too.
        /// </summary>
        private void checkserial(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                JObject userObj = JObject.Parse(e.Result);

                if ((bool)userObj["success"])
                {
                    //encrypt
                    string x = code.Text + Properties.Resources.hashkey;
                    // Each stored value is the code or the device id with the resource hashkey
                    // appended, then passed to Encrypt. verify reverses this by decrypting and
                    // removing the hashkey to get the plain code back.
                    string y = deviceid + Properties.Resources.hashkey;

                    Properties.Settings.Default["serialkey"] = Encrypt(x, true);
                    Properties.Settings.Default["uid"] = Encrypt(y, true);

                    // Save persists the user settings, so the encrypted values survive a restart.
                    // activated then unlocks the UI, and the early return skips re-showing the
                    // activation controls below.
                    Properties.Settings.Default.Save();
                    activated();
                    return;
                }
                else
                {
                    MessageBox.Show(userObj["msg"].ToString());
                }
            }
            catch
            {
                MessageBox.Show("!خطأ في الاتصال، من فضلك تأكد انك متصل بالإنترنت");
            }

            // Reached after a rejected code or any error, so the user can edit the code and try
            // again.
            activatebtn.Visibility = Visibility.Visible;
            code.IsEnabled = true;
        }

        /// <summary>
        /// Hides the activation grid and enables the tab control and dock, the unlocked state after
        /// a successful check or verify.
        /// </summary>
        private void activated()
        {
            InitializeComponent();
            ActivationGrid.Visibility = Visibility.Collapsed;
            MainTabControl.IsEnabled = true;
            Dock.IsEnabled = true;
        }

        /// <summary>
        /// Shows the activation grid with the button visible and the code box editable, and
        /// disables the tab control and dock. This is the opposite of activated.
        /// </summary>
        private void login()
        {
            InitializeComponent();
            activatebtn.Visibility = Visibility.Visible;
            code.IsEnabled = true;
            ActivationGrid.Visibility = Visibility.Visible;
            MainTabControl.IsEnabled = false;
            Dock.IsEnabled = false;
        }

        private void verify()
        {
                // The stored key is decrypted and the hashkey removed to recover the plain code
                // that checkserial saved. The reply goes to verifyserial, wired with the same
                // remove-then-add guard as check.
                client.DownloadStringAsync(new System.Uri("https://activation.example/feeds/verify.php?book_id=7&code=" + Decrypt(key, true).Replace(StanfordBinet.Properties.Resources.hashkey, "") + "&uuid=" + deviceid + "&model=" + osname + "&os=" + System.Environment.OSVersion));
                client.DownloadStringCompleted -= new DownloadStringCompletedEventHandler(verifyserial);
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(verifyserial);
        }

        /// <summary>
        /// A true "success" unlocks the UI and returns. On rejection the server's message is shown.
        /// When the code box is empty, the stored serial and device id are also blanked and saved,
        /// which discards the stored activation.
        /// </summary>
        private void verifyserial(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                JObject userObj = JObject.Parse(e.Result);
                if ((bool)userObj["success"])
                {
                    activated();
                    return;
                }
                else
                {
                    MessageBox.Show(userObj["msg"].ToString());

                    if (code.Text == "" || code.Text == null)
                    {
                        Properties.Settings.Default["serialkey"] = "";
                        Properties.Settings.Default["uid"] = "";

                        Properties.Settings.Default.Save();
                        login();
                    }
                }

            }
            catch
            {
                activated();
            }

            login();

        }

        /// <summary>
        /// When the selection changes and either total already has text, the totals handler is
        /// rerun with null sender and args, so it must not rely on either. Any exception it throws
        /// is swallowed.
        /// </summary>
        private void Trust_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(total_degree.Text) || !string.IsNullOrEmpty(total_degree_2.Text))
                {
                    Total_degree_2_TextChanged(null, null);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Blocks typed text that contains any character outside 0 to 4. The pattern matches such a
        /// character, and setting Handled cancels the input: typing 3 passes, while 5 or a letter
        /// is dropped.
        /// </summary>
        private void TextBox_PreviewTextInput2(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-4]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Loads the saved record named by the clicked button's Tag and shows it read-only. Every
        /// field is written back into the control Save_Data read it from, then the view-mode state
        /// is set.
        /// </summary>
        private void View_Test(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\StanfordBinet Data\";

            try
            {
                // A null Tag gives a file name of just ".bin" in the folder. That file, like any
                // missing or unreadable one, throws and lands in the catch.
                Examinee testresult = BinarySerialization.ReadFromBinaryFile<Examinee>(path + btn.Tag?.ToString() + ".bin");
                // The report then shows the record on screen, and a save while viewing takes the
                // next free number instead of overwriting the record saved last.
                mExaminee = testresult;
                ID = BinarySerialization.ReadFromBinaryFile<int>(path + "ID.bin");

                AgeYear.Inlines.Clear();
                AgeMonth.Inlines.Clear();
                AgeDay.Inlines.Clear();

                TestYear.Inlines.Clear();
                TestMonth.Inlines.Clear();
                TestDay.Inlines.Clear();

                BirthYear.Inlines.Clear();
                BirthMonth.Inlines.Clear();
                BirthDay.Inlines.Clear();

                // Adding a string wraps it in a Run, which keeps the shape that Save_Data's
                // FirstInline casts expect.
                AgeYear.Inlines.Add(testresult.Examinee_AgeYear);
                AgeMonth.Inlines.Add(testresult.Examinee_AgeMonth);
                AgeDay.Inlines.Add(testresult.Examinee_AgeDay);

                TestYear.Inlines.Add(testresult.Examinee_TestYear);
                TestMonth.Inlines.Add(testresult.Examinee_TestMonth);
                TestDay.Inlines.Add(testresult.Examinee_TestDay);

                BirthYear.Inlines.Add(testresult.Examinee_BirthYear);
                BirthMonth.Inlines.Add(testresult.Examinee_BirthMonth);
                BirthDay.Inlines.Add(testresult.Examinee_BirthDay);

                Examinee_Class_txt.Text = testresult.Examinee_Class;
                Examinee_Relative_Txt.Text = testresult.Examinee_Relative;
                Examinee_Gender_txt.Text = testresult.Examinee_Gender;
                Examinee_ID_txt.Text = testresult.Examinee_IDCard;          
                examinee_name_txt.Text = testresult.Examinee_Name;
                Examinee_School_txt.Text = testresult.Examinee_School;
                examiner_name_txt.Text = testresult.Examiner_Name;
                st_total.Text = testresult.Examinee_st_total;
                bm1.Text = testresult.Examinee_bm1;
                bm2.Text = testresult.Examinee_bm2;
                bm3.Text = testresult.Examinee_bm3;
                bm4.Text = testresult.Examinee_bm4;
                bm5.Text = testresult.Examinee_bm5;
                bm6.Text = testresult.Examinee_bm6;
                m2.Text = testresult.Examinee_m2;
                m3.Text = testresult.Examinee_m3;
                m4.Text = testresult.Examinee_m4;
                m5.Text = testresult.Examinee_m5;
                m6.Text = testresult.Examinee_m6;
                sk2.Text = testresult.Examinee_sk2;
                sk3.Text = testresult.Examinee_sk3;
                sk4.Text = testresult.Examinee_sk4;
                sk5.Text = testresult.Examinee_sk5;
                sk6.Text = testresult.Examinee_sk6;
                za1.Text = testresult.Examinee_za1;
                za2.Text = testresult.Examinee_za2;
                za3.Text = testresult.Examinee_za3;
                za4.Text = testresult.Examinee_za4;
                za5.Text = testresult.Examinee_za5;
                za6.Text = testresult.Examinee_za6;
                st_degree.Text = testresult.Examinee_st_degree;
                bm_degree.Text = testresult.Examinee_bm_degree;
                m_degree.Text = testresult.Examinee_m_degree;
                sk_degree.Text = testresult.Examinee_sk_degree;
                za_degree.Text = testresult.Examinee_za_degree;
                total_degree.Text = testresult.Examinee_total_degree;
                //second test start
                st2_2.Text = testresult.Examinee_st2_2;
                st3_2.Text = testresult.Examinee_st3_2;
                st4_2.Text = testresult.Examinee_st4_2;
                st5_2.Text = testresult.Examinee_st5_2;
                st6_2.Text = testresult.Examinee_st6_2;
                sk2_2.Text = testresult.Examinee_sk2_2;
                sk3_2.Text = testresult.Examinee_sk3_2;
                sk4_2.Text = testresult.Examinee_sk4_2;
                sk5_2.Text = testresult.Examinee_sk5_2;
                sk6_2.Text = testresult.Examinee_sk6_2;
                bm2_2.Text = testresult.Examinee_bm2_2;
                bm3_2.Text = testresult.Examinee_bm3_2;
                bm4_2.Text = testresult.Examinee_bm4_2;
                bm5_2.Text = testresult.Examinee_bm5_2;
                bm6_2.Text = testresult.Examinee_bm6_2;
                za2_2.Text = testresult.Examinee_za2_2;
                za3_2.Text = testresult.Examinee_za3_2;
                za4_2.Text = testresult.Examinee_za4_2;
                za5_2.Text = testresult.Examinee_za5_2;
                za6_2.Text = testresult.Examinee_za6_2;
                st_total_2.Text = testresult.Examinee_st_total_2;
                m_total_2.Text = testresult.Examinee_m_total_2;
                sk_total_2.Text = testresult.Examinee_sk_total_2;
                bm_total_2.Text = testresult.Examinee_bm_total_2;
                za_total_2.Text = testresult.Examinee_za_total_2;
                st_degree_2.Text = testresult.Examinee_st_degree_2;
                sk_degree_2.Text = testresult.Examinee_sk_degree_2;
                bm_degree_2.Text = testresult.Examinee_bm_degree_2;
                m_degree_2.Text = testresult.Examinee_m_degree_2;
                za_degree_2.Text = testresult.Examinee_za_degree_2;
                total_degree_2.Text = testresult.Examinee_total_degree_2;
                //second test end
                //ستانفورد بينيه - مقياس ص 26          
                total_degrees_1.Text = testresult.Examinee_total_degrees_1;
                total_degrees_2.Text = testresult.Examinee_total_degrees_2;
                total_degrees_3.Text = testresult.Examinee_total_degrees_3;
                total_degrees_4.Text = testresult.Examinee_total_degrees_4;
                total_degrees_5.Text = testresult.Examinee_total_degrees_5;
                total_degree3.Text = testresult.Examinee_total_degree3;
                total_degree3_percent.Text = testresult.Examinee_total_degree3_percent;
                total_degree3_rm.Text = testresult.Examinee_total_degree3_rm;
                // Labels take the saved strings as Content, which Save_Data reads back through
                // ToString.
                total_degree3_from.Content = testresult.Examinee_total_degree3_from;
                total_degree3_to.Content = testresult.Examinee_total_degree3_to;
                total_degree3_2.Text = testresult.Examinee_total_degree3_2;
                total_degree3_2_percent.Text = testresult.Examinee_total_degree3_percent_2;
                total_degree3_2_rm.Text = testresult.Examinee_total_degree3_rm_2;
                total_degree3_2_from.Content = testresult.Examinee_total_degree3_2_from;
                total_degree3_2_to.Content = testresult.Examinee_total_degree3_2_to;
                total_degrees3.Text = testresult.Examinee_total_degrees3;
                total_degrees3_percent.Text = testresult.Examinee_total_degrees3_percent;
                total_degrees3_rm.Text = testresult.Examinee_total_degrees3_rm;
                total_degrees3_from.Content = testresult.Examinee_total_degrees3_from;
                total_degrees3_to.Content = testresult.Examinee_total_degrees3_to;

                st_total_3.Text = testresult.Examinee_st_total_3;
                st_total_3_percent.Text = testresult.Examinee_st_total_3_percent;
                st_total_3_rm.Text = testresult.Examinee_st_total_3_rm;
                st_total_3_from.Content = testresult.Examinee_st_total_3_from;
                st_total_3_to.Content = testresult.Examinee_st_total_3_to;


                m_total_3.Text = testresult.Examinee_m_total_3;
                m_total_3_percent.Text = testresult.Examinee_m_total_3_percent;
                m_total_3_rm.Text = testresult.Examinee_m_total_3_rm;
                m_total_3_from.Content = testresult.Examinee_m_total_3_from;
                m_total_3_to.Content = testresult.Examinee_m_total_3_to;

                sk_total_3.Text = testresult.Examinee_sk_total_3;
                sk_total_3_percent.Text = testresult.Examinee_sk_total_3_percent;
                sk_total_3_rm.Text = testresult.Examinee_sk_total_3_rm;
                sk_total_3_from.Content = testresult.Examinee_sk_total_3_from;
                sk_total_3_to.Content = testresult.Examinee_sk_total_3_to;

                bm_total_3.Text = testresult.Examinee_bm_total_3;
                bm_total_3_percent.Text = testresult.Examinee_bm_total_3_percent;
                bm_total_3_rm.Text = testresult.Examinee_bm_total_3_rm;
                bm_total_3_from.Content = testresult.Examinee_bm_total_3_from;
                bm_total_3_to.Content = testresult.Examinee_bm_total_3_to;

                za_total_3.Text = testresult.Examinee_za_total_3;
                za_total_3_percent.Text = testresult.Examinee_za_total_3_percent;
                za_total_3_rm.Text = testresult.Examinee_za_total_3_rm;
                za_total_3_from.Content = testresult.Examinee_za_total_3_from;
                za_total_3_to.Content = testresult.Examinee_za_total_3_to;

                DA_Total.Text = testresult.Examinee_DA_Total;
                DA_Percent.Text = testresult.Examinee_DA_Percent;
                DA_rm.Text = testresult.Examinee_DA_rm;
                DA_from.Content = testresult.Examinee_DA_from;
                DA_to.Content = testresult.Examinee_DA_to;

                // The dates are restored last. Save_Data requires both through SelectedDate.Value,
                // so a viewed record can be saved again without re-entering them.
                TestDate.SelectedDate = testresult.TestSelectedDate;
                BirthDate.SelectedDate = testresult.BirthSelectedDate;

            }
            catch(Exception)
            {
                // The return skips switching to view mode, but any controls filled before the
                // failure keep their new values.
                MessageBox.Show("خطأ في تحميل الملف");
                return;
            }

            
            // Hiding the new-test button and ID display marks view mode; New_Test makes them
            // visible again.
            testbtn.Visibility = Visibility.Collapsed;
            IDTxt.Visibility = Visibility.Collapsed;
            IDno.Visibility = Visibility.Collapsed;

            DisableAllControls();

            MainTabControl.SelectedIndex = 1;
            
            Tab2.IsEnabled = true;
            
            // Text boxes are also disabled directly through the visual tree after the switch to
            // the second tab, in addition to DisableAllControls.
            DisableTextBoxes(MainTabControl);
        }

        /// <summary>
        /// Recursively disables every TextBox found under the given visual, depth first. It walks
        /// only the visual tree, so elements that are not currently in that tree are not reached.
        /// </summary>
        public static void DisableTextBoxes(Visual visual)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                // Retrieve child visual at specified index value.
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(visual, i);

                // Do processing of the child visual object.
                if (childVisual is TextBox textBox)
                {
                    textBox.IsEnabled = false;
                }

                // Enumerate children of the child visual object.
                DisableTextBoxes(childVisual);
            }
        }

        /// <summary>
        /// Refreshes the grid on every selection change, then puts a disclaimer in front of the
        /// report tab at index 2. Once the user accepts, UserAgree is set and later visits write
        /// the report directly. SelectionChanged is a bubbling routed event, so selectors inside
        /// the tab control also raise this handler.
        /// </summary>
        private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Refresh_DataGrid();
            if (this.MainTabControl.SelectedIndex == 2)
            {
                if (UserAgree == false)
                {
                    if (CustomMessageBox.ShowOKCancel("التقرير الحالي هو تقرير استرشادي يمكن تعديله وفقا لدراسة الحالة الاكلينيكية، حيث تتضمن معلومات قيمة تساعد في تفسير قدرة المفحوص\n\nيؤخذ فى الاعتبار الفرق بين نسبة الذكاء غير اللفظى مقابل نسبة الذكاء اللفظى عند تفسير النتائج.", "تنبيه", "أفهم ذلك", "لا أوافق", MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        UserAgree = true;
                        Write_Report();
                    }
                    else
                    {
                        // On refusal the previous item is reselected from RemovedItems, which
                        // raises SelectionChanged again for that item.
                        this.MainTabControl.SelectedItem = e.RemovedItems[0];

                    }
                }
                else
                {
                    Write_Report();
                }
            }
           
        }
    }
}
