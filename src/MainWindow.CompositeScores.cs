/*
 * Recomputes the window's derived score fields whenever one of their source fields changes. The
 * handler adds five pairs of input boxes into five totals and copies those totals into a second
 * set of fields. It then looks up two section totals, their combined sum and each copied total in
 * JSON norm tables stored as resources. Each lookup finds the row whose "total" text equals the
 * key. It writes that row's percent, its rm and an interval split from the column named by the Tag
 * of the item chosen in Trust, or in Trust2 for the last table. All steps run in one fixed order,
 * so later lookups read text that earlier steps wrote.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WPFCustomMessageBox;

namespace StanfordBinet
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Every derived field is rebuilt from the current text on each call, so no state is kept
        /// between calls. Each call reruns the whole chain and parses every resource table again.
        /// </summary>
        private void Total_degree_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The empty catch swallows any exception, so a failure partway keeps the fields
            // already written and leaves the later ones with their previous text.
            try
            {
                // Each of these five lines adds the two integers StrToIntDef gives for a pair of
                // boxes and shows the sum, but a sum of 0 is shown as empty text. For example, 12
                // and 7 give "19", while 5 and -5 give "".
                total_degrees_1.Text = (StrToIntDef(st_degree.Text) + StrToIntDef(st_degree_2.Text)).ToString() != "0" ? (StrToIntDef(st_degree.Text) + StrToIntDef(st_degree_2.Text)).ToString() : "";
                total_degrees_2.Text = (StrToIntDef(m_degree.Text) + StrToIntDef(m_degree_2.Text)).ToString() != "0" ? (StrToIntDef(m_degree.Text) + StrToIntDef(m_degree_2.Text)).ToString() : "";
                total_degrees_3.Text = (StrToIntDef(sk_degree.Text) + StrToIntDef(sk_degree_2.Text)).ToString() != "0" ? (StrToIntDef(sk_degree.Text) + StrToIntDef(sk_degree_2.Text)).ToString() : "";
                total_degrees_4.Text = (StrToIntDef(bm_degree.Text) + StrToIntDef(bm_degree_2.Text)).ToString() != "0" ? (StrToIntDef(bm_degree.Text) + StrToIntDef(bm_degree_2.Text)).ToString() : "";
                total_degrees_5.Text = (StrToIntDef(za_degree.Text) + StrToIntDef(za_degree_2.Text)).ToString() != "0" ? (StrToIntDef(za_degree.Text) + StrToIntDef(za_degree_2.Text)).ToString() : "";
                // Returns before touching any later field while st_total_3 is still null, as can
                // happen in WPF when TextChanged fires during InitializeComponent before that
                // element has been created.
                if (st_total_3 == null) return;
                // These five copies are the keys that the D1 to D5 lookups below match on, so they
                // must stay ahead of those lookups.
                st_total_3.Text = total_degrees_1.Text;
                m_total_3.Text = total_degrees_2.Text;
                sk_total_3.Text = total_degrees_3.Text;
                bm_total_3.Text = total_degrees_4.Text;
                za_total_3.Text = total_degrees_5.Text;

                // The chained assignment copies total_degree into total_degree3 and keeps the same
                // string in total, which is the key for the B_None lookup.
                var total = total_degree3.Text = total_degree.Text;
                var normTable = JArray.Parse(Properties.Resources.B_None).ToList();
                // The lookup takes the row whose "total" text equals the score. A score with no
                // such row, an empty one included, clears the outputs instead of throwing.
                total_degree3_percent.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                total_degree3_rm.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                // The column named by the selected Trust item's Tag holds a comma-separated
                // string: text before the first comma becomes from and text after the last becomes
                // to. So "85,115" gives 85 and 115, and a value with no comma fills both with the
                // whole string. Trust is read only when a row matches, because the Select
                // projection runs lazily inside FirstOrDefault.
                total_degree3_from.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                total_degree3_to.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                // The same four outputs are filled for total_degree_2, copied into
                // total_degree3_2, this time against table B.
                total = total_degree3_2.Text = total_degree_2.Text;
                normTable = JArray.Parse(Properties.Resources.B).ToList();
                total_degree3_2_percent.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                total_degree3_2_rm.Text = normTable.Where(x => x["total"].ToString() == total).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                total_degree3_2_from.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                total_degree3_2_to.Content = normTable.Where(x => x["total"].ToString() == total).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();
                // Unlike the five pair totals, this sum of the two copied totals is written even
                // when it is 0, so table C is then searched for "0".
                total_degrees3.Text = (StrToIntDef(total_degree3.Text) + StrToIntDef(total_degree3_2.Text)).ToString();

                // Table C is keyed by the combined sum just written, so this block depends on the
                // copies into total_degree3 and total_degree3_2 above.
                normTable = JArray.Parse(Properties.Resources.C).ToList();
                total_degrees3_percent.Text = normTable.Where(x => x["total"].ToString() == total_degrees3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                total_degrees3_rm.Text = normTable.Where(x => x["total"].ToString() == total_degrees3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                total_degrees3_from.Content = normTable.Where(x => x["total"].ToString() == total_degrees3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                total_degrees3_to.Content = normTable.Where(x => x["total"].ToString() == total_degrees3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                // Tables D1 to D5 each pair with one of the five copied totals, matched as text,
                // so a key is found only when its string is identical to the row's total, for
                // example "7" but not "07".
                normTable = JArray.Parse(Properties.Resources.D1).ToList();
                st_total_3_percent.Text = normTable.Where(x => x["total"].ToString() == st_total_3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                st_total_3_rm.Text = normTable.Where(x => x["total"].ToString() == st_total_3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                st_total_3_from.Content = normTable.Where(x => x["total"].ToString() == st_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                st_total_3_to.Content = normTable.Where(x => x["total"].ToString() == st_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                normTable = JArray.Parse(Properties.Resources.D2).ToList();
                m_total_3_percent.Text = normTable.Where(x => x["total"].ToString() == m_total_3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                m_total_3_rm.Text = normTable.Where(x => x["total"].ToString() == m_total_3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                m_total_3_from.Content = normTable.Where(x => x["total"].ToString() == m_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                m_total_3_to.Content = normTable.Where(x => x["total"].ToString() == m_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                normTable = JArray.Parse(Properties.Resources.D3).ToList();
                sk_total_3_percent.Text = normTable.Where(x => x["total"].ToString() == sk_total_3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                sk_total_3_rm.Text = normTable.Where(x => x["total"].ToString() == sk_total_3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                sk_total_3_from.Content = normTable.Where(x => x["total"].ToString() == sk_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                sk_total_3_to.Content = normTable.Where(x => x["total"].ToString() == sk_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                normTable = JArray.Parse(Properties.Resources.D4).ToList();
                bm_total_3_percent.Text = normTable.Where(x => x["total"].ToString() == bm_total_3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                bm_total_3_rm.Text = normTable.Where(x => x["total"].ToString() == bm_total_3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                bm_total_3_from.Content = normTable.Where(x => x["total"].ToString() == bm_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                bm_total_3_to.Content = normTable.Where(x => x["total"].ToString() == bm_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                normTable = JArray.Parse(Properties.Resources.D5).ToList();
                za_total_3_percent.Text = normTable.Where(x => x["total"].ToString() == za_total_3.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                za_total_3_rm.Text = normTable.Where(x => x["total"].ToString() == za_total_3.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                za_total_3_from.Content = normTable.Where(x => x["total"].ToString() == za_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                za_total_3_to.Content = normTable.Where(x => x["total"].ToString() == za_total_3.Text).Select(x => x[(Trust.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();

                // The DA table is parsed before the DA_Total check, so it is parsed even when the
                // method then returns.
                normTable = JArray.Parse(Properties.Resources.DA).ToList();
                // A second null guard, for the DA controls, returns before any DA field is
                // written.
                if (DA_Total == null) return;
                // DA_Total adds st_degree and m_degree_2 straight from their boxes rather than
                // from the pair totals, and a sum of 0 stays "0" here.
                DA_Total.Text = (StrToIntDef(st_degree.Text) + StrToIntDef(m_degree_2.Text)).ToString();
                DA_Percent.Text = normTable.Where(x => x["total"].ToString() == DA_Total.Text).Select(x => x["percent"]).FirstOrDefault()?.ToString();
                DA_rm.Text = normTable.Where(x => x["total"].ToString() == DA_Total.Text).Select(x => x["rm"]).FirstOrDefault()?.ToString();
                // The DA interval column is chosen by Trust2 rather than Trust, so the two
                // selectors can name different columns.
                DA_from.Content = normTable.Where(x => x["total"].ToString() == DA_Total.Text).Select(x => x[(Trust2.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').First();
                DA_to.Content = normTable.Where(x => x["total"].ToString() == DA_Total.Text).Select(x => x[(Trust2.SelectedItem as ComboBoxItem).Tag.ToString()]).FirstOrDefault()?.ToObject<string>().Split(',').Last();


            }
            catch
            {
            }
        }
    }
}
