/*
 * Scores the _2 set of fields. Each of four subtest handlers sums its five item boxes, then uses
 * resource table A to turn the sum into a degree for the age shown in AgeYear and AgeMonth, and
 * then re-adds the five _2 degrees into total_degree_2. Total_degree_TextChanged adds each
 * subtest's degrees from the unsuffixed and _2 fields and copies them into the _3 boxes. It then
 * looks total_degree up in table B_None to fill a percent, an rm value and a from/to range picked
 * by the Trust selection. A recursive logical-tree search lets the window switch the inputs on
 * Tab1 and Tab2 on or off together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;
using Newtonsoft.Json.Linq;
using StanfordBinet.Properties;
using System.Collections.Generic;
using Newtonsoft.Json;
using WPFCustomMessageBox;
using Microsoft.Win32;

namespace StanfordBinet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fires on edits to the st item boxes. The total is written before any step that can fail,
        /// so it stays updated even when the age or the lookup is unusable. Any exception is
        /// swallowed and leaves the degree fields as they were.
        /// </summary>
        private void St_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                st_total_2.Text = (StrToIntDef(st2_2.Text) + StrToIntDef(st3_2.Text) + StrToIntDef(st4_2.Text) + StrToIntDef(st5_2.Text) + StrToIntDef(st6_2.Text)).ToString();
                // The norm table is parsed again from the resource string on every keystroke;
                // nothing is cached between calls.
                var normTable = JArray.Parse(Properties.Resources.A).ToList();
                // If AgeYear's first inline is not a Run or its text is not a number, this throws
                // to the outer catch and no degree is computed.
                double AgeFrom = Convert.ToDouble(((AgeYear.Inlines.FirstInline as Run).Text));
                try
                {
                    // Months become tenths of a year, capped at .9: 7 years 4 months gives 7.4,
                    // while 7 years 11 months gives 7.9 rather than 8.1. An unparsable month
                    // leaves the whole years unchanged.
                    var AgeMonthTenths = Convert.ToDouble(((AgeMonth.Inlines.FirstInline as Run).Text)) * 0.1;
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
                    // Takes the first row, in table order, whose field1 text contains the total as
                    // a substring and whose ageto is above the age. If no row qualifies, First
                    // throws and the inner catch keeps the previous degree.
                    st_degree_2.Text = normTable.Where(x => x["field1"].ToString().Contains(st_total_2.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"]).First().ToString();
                    // Convert.ToInt32 throws on an empty or non-numeric degree box, so the grand
                    // total only changes once all five _2 degrees hold numbers.
                    total_degree_2.Text = (Convert.ToInt32(st_degree_2.Text) + Convert.ToInt32(m_degree_2.Text) + Convert.ToInt32(bm_degree_2.Text) + Convert.ToInt32(za_degree_2.Text) + Convert.ToInt32(sk_degree_2.Text)).ToString();
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as the st handler for the sk boxes, matching the total against column field3.
        /// </summary>
        private void Sk_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                sk_total_2.Text = (StrToIntDef(sk2_2.Text) + StrToIntDef(sk3_2.Text) + StrToIntDef(sk4_2.Text) + StrToIntDef(sk5_2.Text) + StrToIntDef(sk6_2.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A).ToList();
                double AgeFrom = Convert.ToDouble(((AgeYear.Inlines.FirstInline as Run).Text));
                try
                {
                    var AgeMonthTenths = Convert.ToDouble(((AgeMonth.Inlines.FirstInline as Run).Text)) * 0.1;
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
                    sk_degree_2.Text = normTable.Where(x => x["field3"].ToString().Contains(sk_total_2.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"]).First().ToString();
                    total_degree_2.Text = (Convert.ToInt32(st_degree_2.Text) + Convert.ToInt32(m_degree_2.Text) + Convert.ToInt32(bm_degree_2.Text) + Convert.ToInt32(za_degree_2.Text) + Convert.ToInt32(sk_degree_2.Text)).ToString();
                }
                catch { }
            }
            catch { }
        }
        /// <summary>
        /// Walks the logical tree depth first, yielding a matching node before its descendants. A
        /// null root yields nothing. Children that are not DependencyObjects, such as plain
        /// strings, are skipped along with anything beneath them.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                foreach (object rawChild in LogicalTreeHelper.GetChildren(depObj))
                {
                    if (rawChild is DependencyObject child)
                    {
                        if (child is T match)
                        {
                            yield return match;
                        }

                        // Recursion continues below a match too, so nested controls of the same
                        // type are found as well.
                        foreach (T childOfChild in FindLogicalChildren<T>(child))
                        {
                            yield return childOfChild;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns off text boxes, date pickers, combo boxes and buttons on Tab1, and text boxes and
        /// rich text boxes on Tab2. EnableAllControls covers the same set, so the two must be
        /// changed together to stay symmetric.
        /// </summary>
        private void DisableAllControls()
        {
            foreach (TextBox textBox in FindLogicalChildren<TextBox>(Tab1))
            {
                textBox.IsEnabled = false;
            }

            foreach (DatePicker datePicker in FindLogicalChildren<DatePicker>(Tab1))
            {
                datePicker.IsEnabled = false;
            }

            foreach (ComboBox comboBox in FindLogicalChildren<ComboBox>(Tab1))
            {
                comboBox.IsEnabled = false;
            }

            foreach (Button button in FindLogicalChildren<Button>(Tab1))
            {
                button.IsEnabled = false;
            }

            foreach (TextBox textBox in FindLogicalChildren<TextBox>(Tab2))
            {
                textBox.IsEnabled = false;
            }

            foreach (RichTextBox richTextBox in FindLogicalChildren<RichTextBox>(Tab2))
            {
                richTextBox.IsEnabled = false;
            }
        }
        /// <summary>
        /// Mirror of DisableAllControls, re-enabling the same control types on the same two tabs.
        /// </summary>
        private void EnableAllControls()
        {
            foreach (TextBox textBox in FindLogicalChildren<TextBox>(Tab1))
            {
                textBox.IsEnabled = true;
            }

            foreach (DatePicker datePicker in FindLogicalChildren<DatePicker>(Tab1))
            {
                datePicker.IsEnabled = true;
            }

            foreach (ComboBox comboBox in FindLogicalChildren<ComboBox>(Tab1))
            {
                comboBox.IsEnabled = true;
            }

            foreach (Button button in FindLogicalChildren<Button>(Tab1))
            {
                button.IsEnabled = true;
            }

            foreach (TextBox textBox in FindLogicalChildren<TextBox>(Tab2))
            {
                textBox.IsEnabled = true;
            }

            foreach (RichTextBox richTextBox in FindLogicalChildren<RichTextBox>(Tab2))
            {
                richTextBox.IsEnabled = true;
            }
        }





        /// <summary>
        /// Same steps as the st handler for the bm boxes, matching against column field4.
        /// </summary>
        private void Bm_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                bm_total_2.Text = (StrToIntDef(bm2_2.Text) + StrToIntDef(bm3_2.Text) + StrToIntDef(bm4_2.Text) + StrToIntDef(bm5_2.Text) + StrToIntDef(bm6_2.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A).ToList();
                double AgeFrom = Convert.ToDouble(((AgeYear.Inlines.FirstInline as Run).Text));
                try
                {
                    var AgeMonthTenths = Convert.ToDouble(((AgeMonth.Inlines.FirstInline as Run).Text)) * 0.1;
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
                    bm_degree_2.Text = normTable.Where(x => x["field4"].ToString().Contains(bm_total_2.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"]).First().ToString();
                    total_degree_2.Text = (Convert.ToInt32(st_degree_2.Text) + Convert.ToInt32(m_degree_2.Text) + Convert.ToInt32(bm_degree_2.Text) + Convert.ToInt32(za_degree_2.Text) + Convert.ToInt32(sk_degree_2.Text)).ToString();
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as the st handler for the za boxes, matching against column field5.
        /// </summary>
        private void Za_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                za_total_2.Text = (StrToIntDef(za2_2.Text) + StrToIntDef(za3_2.Text) + StrToIntDef(za4_2.Text) + StrToIntDef(za5_2.Text) + StrToIntDef(za6_2.Text)).ToString();
                var normTable = JArray.Parse(Properties.Resources.A).ToList();
                double AgeFrom = Convert.ToDouble(((AgeYear.Inlines.FirstInline as Run).Text));
                try
                {
                    var AgeMonthTenths = Convert.ToDouble(((AgeMonth.Inlines.FirstInline as Run).Text)) * 0.1;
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
                    za_degree_2.Text = normTable.Where(x => x["field5"].ToString().Contains(za_total_2.Text) && (double)x["ageto"] > AgeFrom).Select(x => x["degree"]).First().ToString();
                    total_degree_2.Text = (Convert.ToInt32(st_degree_2.Text) + Convert.ToInt32(m_degree_2.Text) + Convert.ToInt32(bm_degree_2.Text) + Convert.ToInt32(za_degree_2.Text) + Convert.ToInt32(sk_degree_2.Text)).ToString();
                }
                catch { }
            }
            catch { }
        }

        private void Total_degree_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pairs each subtest's unsuffixed and _2 degrees in the order st, m, sk, bm, za,
            // showing a sum of 0 as empty. For example, 12 and 9 show 21, and two empty boxes show
            // nothing.
            total_degrees_1.Text = (StrToIntDef(st_degree.Text) + StrToIntDef(st_degree_2.Text)).ToString()=="0"?"": (StrToIntDef(st_degree.Text) + StrToIntDef(st_degree_2.Text)).ToString();
            total_degrees_2.Text = (StrToIntDef(m_degree.Text) + StrToIntDef(m_degree_2.Text)).ToString() == "0" ? "" : (StrToIntDef(m_degree.Text) + StrToIntDef(m_degree_2.Text)).ToString();
            total_degrees_3.Text = (StrToIntDef(sk_degree.Text) + StrToIntDef(sk_degree_2.Text)).ToString() == "0" ? "" : (StrToIntDef(sk_degree.Text) + StrToIntDef(sk_degree_2.Text)).ToString();
            total_degrees_4.Text = (StrToIntDef(bm_degree.Text) + StrToIntDef(bm_degree_2.Text)).ToString() == "0" ? "" : (StrToIntDef(bm_degree.Text) + StrToIntDef(bm_degree_2.Text)).ToString();
            total_degrees_5.Text = (StrToIntDef(za_degree.Text) + StrToIntDef(za_degree_2.Text)).ToString()=="0"?"": (StrToIntDef(za_degree.Text) + StrToIntDef(za_degree_2.Text)).ToString();
            // The _3 boxes copy the combined degrees, so they also read empty where the sum is
            // zero.
            st_total_3.Text = total_degrees_1.Text;
            m_total_3.Text = total_degrees_2.Text;
            sk_total_3.Text = total_degrees_3.Text;
            bm_total_3.Text = total_degrees_4.Text;
            za_total_3.Text = total_degrees_5.Text;
            // The lookup key is total_degree's text taken verbatim, and total_degree3 shows the
            // same text.
            string total = total_degree3.Text = total_degree.Text;
            // Nothing in this handler catches a failed lookup, so a total with no row equal to
            // it, an empty one included, clears the outputs instead of throwing.
            var normTable = JArray.Parse(Properties.Resources.B_None).ToList();
            // A row matches only on exact string equality with its total field, so text with
            // spaces or leading zeros finds no row.
            total_degree3_percent.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["percent"]).FirstOrDefault()?.ToString();
            total_degree3_rm.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["rm"]).FirstOrDefault()?.ToString();
            // The Trust item's Tag names the column to read, whose value is a comma-separated
            // pair: "85,95" gives from 85. The Tag is only read when a row matches, and then Trust
            // must have a ComboBoxItem selected or the lambda throws.
            total_degree3_from.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(new char[] { ',' }).First();
            // Takes the part after the last comma, so "85,95" gives to 95. A value without a comma
            // puts the same text into both from and to.
            total_degree3_to.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(new char[] { ',' }).Last();



        }
    }
}
