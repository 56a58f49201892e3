/*
 * Turns a birth date and a test date into an age in years, months and days, then scores two answer
 * sheets against norm tables stored as JSON resources. SelectedDateChanged writes the age and both
 * dates into text inlines, or "-" in every slot when no age can be worked out. Start_Test and
 * every scoring handler read the age back from those inlines, so the dates must be chosen first.
 * Pressing Return in a sheet's routing box (st_total or m_total_2) pre-fills the lower item
 * levels, enables the item boxes and looks up that subtest's degree. The per-subtest TextChanged
 * handlers re-sum their items, look up their own degree and refresh total_degree, and every
 * handler swallows its errors.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace StanfordBinet
{
    public partial class MainWindow : Window

    {

        /// <summary>
        /// Works out the age by adding the date difference to DateTime.MinValue and reading that
        /// date's parts back as elapsed years, months and days. It then shows the age, test date
        /// and birth date in nine inlines, or "-" in all nine.
        /// </summary>
        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime ageAsDate = new DateTime();
            TimeSpan ageSpan = new TimeSpan();
            try
            {
                DateTime selectedTestDate = TestDate.SelectedDate.Value;
                ageSpan = selectedTestDate.Subtract(BirthDate.SelectedDate.Value);
                // If either date is unset, .Value throws and is swallowed here, leaving ageSpan
                // at zero so the next block takes the "-" branch.
                ageAsDate = DateTime.MinValue + ageSpan;
            }
            catch { }

            try
            {
                // A zero or negative span means the test date is on or before the birth date, and
                // this also catches the unset-date case left at zero above; both show "-".
                if (ageSpan.TotalDays > 0)
                {
                    // DateTime.MinValue is year 1, month 1, day 1, so one is taken off each part
                    // to count elapsed units. Example: a 400-day span gives year 2, February 5,
                    // which reads as 1 year, 1 month, 4 days.
                    int intAgeYear = ageAsDate.Year - 1;
                    int intAgeMonth = ageAsDate.Month - 1;
                    int intAgeDay = ageAsDate.Day - 1;

                    if (intAgeYear < 0)
                    { intAgeYear = 0; }
                    if (intAgeMonth < 0)
                    { intAgeMonth = 0; }
                    if (intAgeDay < 0)
                    { intAgeDay = 0; }



                    // Each slot is cleared before it is written, because Inlines.Add appends and
                    // repeated date changes would otherwise stack up text.
                    AgeDay.Inlines.Clear();
                    AgeMonth.Inlines.Clear();
                    AgeYear.Inlines.Clear();

                    AgeYear.Inlines.Add(intAgeYear.ToString());
                    AgeMonth.Inlines.Add(intAgeMonth.ToString());
                    AgeDay.Inlines.Add(intAgeDay.ToString());


                    // test date
                    string t_year = Convert.ToDateTime(TestDate.SelectedDate).Year.ToString();
                    string t_month = Convert.ToDateTime(TestDate.SelectedDate).Month.ToString();
                    string t_day = Convert.ToDateTime(TestDate.SelectedDate).Day.ToString();
                    TestYear.Inlines.Clear();
                    TestMonth.Inlines.Clear();
                    TestDay.Inlines.Clear();
                    TestYear.Inlines.Add(t_year);
                    TestMonth.Inlines.Add(t_month);
                    TestDay.Inlines.Add(t_day);


                    // Birth date
                    string d_year = Convert.ToDateTime(BirthDate.SelectedDate).Year.ToString();
                    string d_month = Convert.ToDateTime(BirthDate.SelectedDate).Month.ToString();
                    string d_day = Convert.ToDateTime(BirthDate.SelectedDate).Day.ToString();
                    BirthYear.Inlines.Clear();
                    BirthMonth.Inlines.Clear();
                    BirthDay.Inlines.Clear();
                    BirthYear.Inlines.Add(d_year);
                    BirthMonth.Inlines.Add(d_month);
                    BirthDay.Inlines.Add(d_day);
                }
                else
                {
                    AgeYear.Inlines.Clear();
                    AgeMonth.Inlines.Clear();
                    AgeDay.Inlines.Clear();
                    TestYear.Inlines.Clear();
                    TestMonth.Inlines.Clear();
                    TestDay.Inlines.Clear();
                    BirthYear.Inlines.Clear();
                    BirthMonth.Inlines.Clear();
                    BirthDay.Inlines.Clear();
                    AgeYear.Inlines.Add("-");
                    AgeMonth.Inlines.Add("-");
                    AgeDay.Inlines.Add("-");
                    TestYear.Inlines.Add("-");
                    TestMonth.Inlines.Add("-");
                    TestDay.Inlines.Add("-");
                    BirthYear.Inlines.Add("-");
                    BirthMonth.Inlines.Add("-");
                    BirthDay.Inlines.Add("-");
                }


            }
            catch
            {
                // Any failure while writing resets all nine slots to "-", the same state as the
                // else branch, so Start_Test will refuse to go on.
                AgeYear.Inlines.Clear();
                AgeMonth.Inlines.Clear();
                AgeDay.Inlines.Clear();
                TestYear.Inlines.Clear();
                TestMonth.Inlines.Clear();
                TestDay.Inlines.Clear();
                BirthYear.Inlines.Clear();
                BirthMonth.Inlines.Clear();
                BirthDay.Inlines.Clear();
                AgeYear.Inlines.Add("-");
                AgeMonth.Inlines.Add("-");
                AgeDay.Inlines.Add("-");
                TestYear.Inlines.Add("-");
                TestMonth.Inlines.Add("-");
                TestDay.Inlines.Add("-");
                BirthYear.Inlines.Add("-");
                BirthMonth.Inlines.Add("-");
                BirthDay.Inlines.Add("-");
            }

        }



        /// <summary>
        /// Gate for the scoring tab. Both names must be non-empty and the age must be a real value
        /// rather than the "-" placeholder. Otherwise a message is shown and nothing changes.
        /// </summary>
        private void Start_Test(object sender, RoutedEventArgs e)
        {

            if (string.IsNullOrEmpty(examinee_name_txt.Text)
                    || string.IsNullOrEmpty(examiner_name_txt.Text)
                    || (AgeYear.Inlines.FirstInline as Run).Text == "-")
            {
                MessageBox.Show("من فضلك ادخل البيانات المطلوبة وتاريخ الاختبار والميلاد");
                return;
            }

            // Tab2 is enabled only here, after validation, and focus goes to the routing box whose
            // Return key drives Textbox1_KeyUp.
            Tab2.IsEnabled = true;
            Tab2.IsSelected = true;
            st_total.Focus();

        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {       
        }



        /// <summary>
        /// Return in the first sheet's routing box. An empty box wipes the sheet. A number from the
        /// top of the range down pre-fills item levels, enables the item boxes, and looks up the
        /// routing degree for the current age.
        /// </summary>
        private void Textbox1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Clearing covers the item boxes, the per-subtest totals, the degrees and the
                // shared total_degrees_1 to total_degrees_5 boxes; any failure part way is
                // swallowed and the rest is left as is.
                if (string.IsNullOrEmpty(st_total.Text))
                {
                    try
                    {
                        bm1.Clear();
                        bm2.Clear(); bm3.Clear(); bm4.Clear(); bm5.Clear(); bm6.Clear();
                        za1.Clear();
                        za2.Clear(); za3.Clear(); za4.Clear(); za5.Clear(); za6.Clear();
                        sk2.Clear(); sk3.Clear(); sk4.Clear(); sk5.Clear(); sk6.Clear();
                        m2.Clear(); m3.Clear(); m4.Clear(); m5.Clear(); m6.Clear();
                        bm_total.Clear(); za_total.Clear(); sk_total.Clear(); m_total.Clear();
                        m_degree.Clear(); st_degree.Clear(); sk_degree.Clear(); bm_degree.Clear();
                        za_degree.Clear(); total_degree.Clear(); total_degrees_1.Clear();
                        total_degrees_2.Clear(); total_degrees_3.Clear(); total_degrees_4.Clear();
                        total_degrees_5.Clear();
                    }
                    catch { }

                }
                else
                {

                    int routingTotal = 0;
                    try
                    {
                        // A non-numeric entry leaves the sheet untouched and does no lookup.
                        routingTotal = Convert.ToInt32(st_total.Text);
                    }
                    catch
                    { return; }

                    // Totals above 36 are refused with a message before anything is reset.
                    if (routingTotal > 36) { MessageBox.Show(this, "من فضلك ادخل القيمة من 0 إلى 36"); return; }




                     // Every item and total is reset to "0" first, so entering a lower routing
                     // total after a higher one does not leave the higher levels filled.
                     sk_total.Text = m_total.Text = "0";
                    za_total.Text = "0";
                    bm_total.Text = "0";
                    za6.Text = za5.Text = za4.Text = za3.Text = za2.Text = za1.Text = "0";
                    sk6.Text = sk5.Text = sk4.Text = sk3.Text = sk2.Text = "0";
                    m6.Text = m5.Text = m4.Text = m3.Text = m2.Text = "0";
                    bm6.Text = bm5.Text = bm4.Text = bm3.Text = bm2.Text = bm1.Text = "0";


                    // The thresholds are cumulative: each higher band keeps the fills of the lower
                    // bands and moves focus to the next unfilled level. Example: 26 fills
                    // level 1 (4 each), levels 2 and 3 (6 each), and focuses m4.
                    if (routingTotal < 7)
                    {

                        // Below 7 no level is pre-filled and the examiner starts at the first item
                        // box.
                        bm1.Focus();
                    }

                    if (routingTotal >= 7)
                    {
                        bm1.Text = za1.Text = "4";
                        m2.Focus();
                    }

                    if (routingTotal >= 15)
                    {
                        m2.Text = sk2.Text = bm2.Text = za2.Text = "6";
                        m3.Focus();
                    }

                    if (routingTotal >= 25)
                    {
                        m3.Text = sk3.Text = bm3.Text = za3.Text = "6";
                        m4.Focus();
                    }

                    if (routingTotal >= 31)
                    {
                        m4.Text = sk4.Text = bm4.Text = za4.Text = "6";
                        m5.Focus();
                    }

                    try
                    {
                        // The item boxes are enabled only once a valid routing total has been
                        // entered.
                        bm1.IsEnabled=true; bm2.IsEnabled = true; bm3.IsEnabled = true; bm4.IsEnabled = true; bm5.IsEnabled = true; bm6.IsEnabled = true; bm_total.IsEnabled = true; 
                        za1.IsEnabled = true; za2.IsEnabled = true; za3.IsEnabled = true; za4.IsEnabled = true; za5.IsEnabled = true; za6.IsEnabled = true; za_total.IsEnabled = true; 
                        m2.IsEnabled = true; m3.IsEnabled = true; m4.IsEnabled = true; m5.IsEnabled = true; m6.IsEnabled = true; m_total.IsEnabled = true; 
                        sk2.IsEnabled = true; sk3.IsEnabled = true; sk4.IsEnabled = true; sk5.IsEnabled = true; sk6.IsEnabled = true; sk_total.IsEnabled = true;
                    }
                    catch { }
                    // The norm table is parsed from the resource again on every Return; each row
                    // is read by its field1 to field5, ageto and degree keys.
                    var normTable = JArray.Parse(Properties.Resources.A_None).ToList();
                    double AgeFrom = 0;
                    try
                    {
                        // A "-" age (test date on or before the birth date) ends the handler here.
                        AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                    }
                    catch
                    { return; }
                    try
                    {
                        // Months become tenths of a year and are capped at .9. Example: 7 years 4
                        // months gives 7.4, and 7 years 11 months gives 7.9 rather than 8.1.
                        double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                        if(AgeMonthTenths>=1)
                        {
                            AgeFrom += 0.9;
                        }
                        else
                        {
                            AgeFrom += AgeMonthTenths;
                        }

                    }
                    catch { }

                    try
                    {
                        // Takes the degree of the first row, in table order, whose field1 text
                        // contains the routing total as a substring and whose ageto is above the
                        // age. If no row matches, First throws and st_degree keeps its old value.
                        JToken Degree = normTable
                  .Where(x => x["field1"].ToString().Contains(st_total.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
                .First();

                        st_degree.Text = Degree.ToString();
                       // The sheet total sums all five degrees. Convert.ToInt32 throws on an empty
                       // box, so total_degree only changes once every degree holds a number.
                       total_degree.Text = (Convert.ToInt32(st_degree.Text) + Convert.ToInt32(m_degree.Text) + Convert.ToInt32(bm_degree.Text) + Convert.ToInt32(za_degree.Text) + Convert.ToInt32(sk_degree.Text)).ToString();
                    }
                    catch { }



                }
            }

        }





        /// <summary>
        /// Re-sums items m2 to m6 into m_total, then looks up the m degree in field2 of the same
        /// table and refreshes total_degree.
        /// </summary>
        private void m_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                m_total.Text = (StrToIntDef(m2.Text) + StrToIntDef(m3.Text) + StrToIntDef(m4.Text) + StrToIntDef(m5.Text) + StrToIntDef(m6.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A_None).ToList();
                // When the age is "-" this throws and the outer catch ends the handler. m_total
                // has already been updated, but no degree is looked up.
                double AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                try
                {
                    double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                    if (AgeMonthTenths >= 1)
                    {
                        AgeFrom += 0.9;
                    }
                    else
                    {
                        AgeFrom += AgeMonthTenths;
                    }

                }
                catch { }
                try
                {
                    // Same lookup rule as the routing degree: the first row whose field2 text
                    // contains the total and whose ageto is above the age.
                    JToken Degree = normTable
              .Where(x => x["field2"].ToString().Contains(m_total.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
            .First();

                    m_degree.Text = Degree.ToString();
                    total_degree.Text = (Convert.ToInt32(st_degree.Text) + Convert.ToInt32(m_degree.Text) + Convert.ToInt32(bm_degree.Text) + Convert.ToInt32(za_degree.Text) + Convert.ToInt32(sk_degree.Text)).ToString();
                }
                catch { }
                try
                {
                    // Called directly with null sender and event arguments, and any failure is
                    // swallowed, so this handler still finishes.
                    Total_degree_2_TextChanged(null, null);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as m_TextChanged, but over bm1 to bm6, including the level-1 box, with the
        /// lookup in field4.
        /// </summary>
        private void bm_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                bm_total.Text = (StrToIntDef(bm1.Text) + StrToIntDef(bm2.Text) + StrToIntDef(bm3.Text) + StrToIntDef(bm4.Text) + StrToIntDef(bm5.Text) + StrToIntDef(bm6.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A_None).ToList();
                double AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                try
                {
                    double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                    if (AgeMonthTenths >= 1)
                    {
                        AgeFrom += 0.9;
                    }
                    else
                    {
                        AgeFrom += AgeMonthTenths;
                    }

                }
                catch { }
                try
                {
                    JToken Degree = normTable
              .Where(x => x["field4"].ToString().Contains(bm_total.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
            .First();

                    bm_degree.Text = Degree.ToString();
                    total_degree.Text = (Convert.ToInt32(st_degree.Text) + Convert.ToInt32(m_degree.Text) + Convert.ToInt32(bm_degree.Text) + Convert.ToInt32(za_degree.Text) + Convert.ToInt32(sk_degree.Text)).ToString();
                }
                catch { }
                try
                {
                    Total_degree_2_TextChanged(null, null);
                }
                catch { }
            }
            catch { }
        }


        /// <summary>
        /// Same steps as m_TextChanged, but over za1 to za6, including the level-1 box, with the
        /// lookup in field5.
        /// </summary>
        private void za_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                za_total.Text = (StrToIntDef(za1.Text) + StrToIntDef(za2.Text) + StrToIntDef(za3.Text) + StrToIntDef(za4.Text) + StrToIntDef(za5.Text) + StrToIntDef(za6.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A_None).ToList();
                double AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                try
                {
                    double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                    if (AgeMonthTenths >= 1)
                    {
                        AgeFrom += 0.9;
                    }
                    else
                    {
                        AgeFrom += AgeMonthTenths;
                    }

                }
                catch { }
                try
                {
                    JToken Degree = normTable
              .Where(x => x["field5"].ToString().Contains(za_total.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
            .First();

                    za_degree.Text = Degree.ToString();
                    total_degree.Text = (Convert.ToInt32(st_degree.Text) + Convert.ToInt32(m_degree.Text) + Convert.ToInt32(bm_degree.Text) + Convert.ToInt32(za_degree.Text) + Convert.ToInt32(sk_degree.Text)).ToString();
                }
                catch { }
                try
                {
                    Total_degree_2_TextChanged(null, null);
                }
                catch { }
            }
            catch { }
        }
        /// <summary>
        /// Same steps as m_TextChanged, but over sk2 to sk6, with the lookup in field3.
        /// </summary>
        private void sk_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                sk_total.Text = (StrToIntDef(sk2.Text) + StrToIntDef(sk3.Text) + StrToIntDef(sk4.Text) + StrToIntDef(sk5.Text) + StrToIntDef(sk6.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A_None).ToList();
                double AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                try
                {
                    double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                    if (AgeMonthTenths >= 1)
                    {
                        AgeFrom += 0.9;
                    }
                    else
                    {
                        AgeFrom += AgeMonthTenths;
                    }

                }
                catch { }
                try
                {
                    JToken Degree = normTable
              .Where(x => x["field3"].ToString().Contains(sk_total.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
            .First();

                    sk_degree.Text = Degree.ToString();
                    total_degree.Text = (Convert.ToInt32(st_degree.Text) + Convert.ToInt32(m_degree.Text) + Convert.ToInt32(bm_degree.Text) + Convert.ToInt32(za_degree.Text) + Convert.ToInt32(sk_degree.Text)).ToString();
                }
                catch { }
                try
                {
                    Total_degree_2_TextChanged(null, null);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Return in the second sheet's routing box. It works like Textbox1_KeyUp but uses
        /// m_total_2 as the routing subtest, allows up to 74, reads the A table instead of A_None,
        /// and has no level-1 item boxes.
        /// </summary>
        private void M_total_2_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(m_total_2.Text))
                {

                        // The wipe also clears total_degrees_1 to total_degrees_5, the same boxes
                        // the first sheet's wipe clears. m_total_2 itself is left as entered.
                        bm2_2.Clear(); bm3_2.Clear(); bm4_2.Clear(); bm5_2.Clear(); bm6_2.Clear();
                        za2_2.Clear(); za3_2.Clear(); za4_2.Clear(); za5_2.Clear(); za6_2.Clear();
                        sk2_2.Clear(); sk3_2.Clear(); sk4_2.Clear(); sk5_2.Clear(); sk6_2.Clear();
                        st2_2.Clear(); st3_2.Clear(); st4_2.Clear(); st5_2.Clear(); st6_2.Clear();
                        bm_total_2.Clear(); za_total_2.Clear(); sk_total_2.Clear(); st_total_2.Clear();
                        st_degree_2.Clear(); m_degree_2.Clear(); sk_degree_2.Clear(); bm_degree_2.Clear();
                        za_degree_2.Clear(); total_degree_2.Clear(); total_degrees_1.Clear();
                        total_degrees_2.Clear(); total_degrees_3.Clear(); total_degrees_4.Clear();
                        total_degrees_5.Clear();
                    
               

                }
                else
                {

                    int routingTotal = 0;
                    try
                    {
                        // Unlike the first sheet, a non-numeric entry is not rejected here: the total
                        // stays 0 and the sheet is reset and treated as starting at the bottom.
                        routingTotal = Convert.ToInt32(m_total_2.Text);
                    }
                    catch { }

                    // Totals above 74 are refused with a message before anything is reset.
                    if(routingTotal>74) { MessageBox.Show(this, "من فضلك ادخل القيمة من 0 إلى 74"); return; }


                     // The second sheet's items and totals are reset to "0" so earlier fills do
                     // not survive a lower routing total.
                     sk_total_2.Text = st_total_2.Text = "0";
                    za_total_2.Text = "0";
                    bm_total_2.Text = "0";
                    za6_2.Text = za5_2.Text = za4_2.Text = za3_2.Text = za2_2.Text = "0";
                    sk6_2.Text = sk5_2.Text = sk4_2.Text = sk3_2.Text = sk2_2.Text = "0";
                    st6_2.Text = st5_2.Text = st4_2.Text = st3_2.Text = st2_2.Text = "0";
                    bm6_2.Text = bm5_2.Text = bm4_2.Text = bm3_2.Text = bm2_2.Text = "0";

                    // Totals 7 to 17 match none of these branches, so no level is filled and focus
                    // stays in the routing box. From 18 up the fills build on each other: for
                    // example, 30 fills levels 2 and 3 with 6 each and focuses st4_2.
                    if (routingTotal < 7)
                    {
                        st2_2.Focus();
                    }

                    if (routingTotal >= 18)
                    {
                        st2_2.Text = sk2_2.Text = bm2_2.Text = za2_2.Text = "6";
                        st3_2.Focus();
                    }

                    if (routingTotal >= 27)
                    {
                        st3_2.Text = sk3_2.Text = bm3_2.Text = za3_2.Text = "6";
                        st4_2.Focus();
                    }

                    if (routingTotal >= 47)
                    {
                        st4_2.Text = sk4_2.Text = bm4_2.Text = za4_2.Text = "6";
                        st5_2.Focus();
                    }

                    // The second sheet's item boxes are enabled only after a routing total in
                    // range has been entered.
                    try
                    {
                    st2_2.IsEnabled = true; st3_2.IsEnabled = true; st4_2.IsEnabled = true; st5_2.IsEnabled = true; st6_2.IsEnabled = true; st_total_2.IsEnabled = true;
                    sk2_2.IsEnabled = true; sk3_2.IsEnabled = true; sk4_2.IsEnabled = true; sk5_2.IsEnabled = true; sk6_2.IsEnabled = true; sk_total_2.IsEnabled = true;
                    bm2_2.IsEnabled = true; bm3_2.IsEnabled = true; bm4_2.IsEnabled = true; bm5_2.IsEnabled = true; bm6_2.IsEnabled = true; bm_total_2.IsEnabled = true;
                    za2_2.IsEnabled = true; za3_2.IsEnabled = true; za4_2.IsEnabled = true; za5_2.IsEnabled = true; za6_2.IsEnabled = true; za_total_2.IsEnabled = true;
                    }
                    catch { }

                    // The second sheet reads its norm rows from the A resource, with the same row
                    // keys and age rule as A_None.
                    var normTable = JArray.Parse(Properties.Resources.A).ToList();
                    double AgeFrom = 0;
                    // A "-" age ends the handler here, after the items have been reset and enabled
                    // but before any lookup.
                    try
                    {
                        AgeFrom = Convert.ToDouble((AgeYear.Inlines.FirstInline as Run).Text);
                    }
                    catch
                    { return; }
                    try
                    {
                        double AgeMonthTenths = Convert.ToDouble((AgeMonth.Inlines.FirstInline as Run).Text) * .1;
                        if (AgeMonthTenths >= 1)
                        {
                            AgeFrom += 0.9;
                        }
                        else
                        {
                            AgeFrom += AgeMonthTenths;
                        }

                    }
                    catch { }
                    try
                    {
                        // The m degree comes from the first row whose field2 text contains the
                        // routing total and whose ageto is above the age.
                        JToken Degree = normTable
                  .Where(x =>x["field2"].ToString().Contains(m_total_2.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"])
                .First();

                        m_degree_2.Text = Degree.ToString();
                        // Like total_degree on the first sheet, total_degree_2 only changes once
                        // all five second-sheet degrees hold numbers.
                        total_degree_2.Text = (Convert.ToInt32(st_degree_2.Text) + Convert.ToInt32(m_degree_2.Text) + Convert.ToInt32(bm_degree_2.Text) + Convert.ToInt32(za_degree_2.Text) + Convert.ToInt32(sk_degree_2.Text)).ToString();
                    }
                    catch { }
                }
            }

        }

    }
}
