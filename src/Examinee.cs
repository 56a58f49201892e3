/*
 * Defines a serializable record, nested in MainWindow, that holds one examinee's identity fields,
 * test and birth dates and many grouped numbered, total, degree, percent and range values as
 * public get/set properties. Almost every value is a string, and nothing here parses or validates
 * it, so callers convert numbers and dates themselves. The class computes nothing, so no total is
 * kept in step with its parts. Two DateTime properties sit beside the string date fields, and
 * nothing here keeps the two in step.
 */
using System;

namespace StanfordBinet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// [Serializable] opts the type into field-based runtime serialization, so each
        /// auto-property's hidden field is written; renaming or retyping a property can keep data
        /// serialized earlier from loading back.
        /// </summary>
        [Serializable]
        public class Examinee
        {
            public string Examinee_ID { get; set; }
            public string Examinee_Name { get; set; }
            public string Examinee_Gender { get; set; }
            public string Examiner_Name { get; set; }
            public string Examinee_IDCard { get; set; }
            public string Examinee_School { get; set; }
            public string Examinee_Class { get; set; }
            public string Examinee_Relative { get; set; }
            /// <summary>
            /// Dates exist three ways: as whole strings, as separate year/month/day strings below,
            /// and as the DateTime properties at the end; each is set on its own, so code that
            /// changes one must change the others itself.
            /// </summary>
            public string Examinee_TestDate { get; set; }
            public string Examinee_BirthDate { get; set; }
            /// <summary>
            /// Age and its year/month/day parts are stored, not derived, so they stay whatever was
            /// last assigned even if the dates change.
            /// </summary>
            public string Examinee_Age { get; set; }
            public string Examinee_AgeYear { get; set; }
            public string Examinee_AgeMonth { get; set; }
            public string Examinee_AgeDay { get; set; }
            public string Examinee_BirthYear { get; set; }
            public string Examinee_BirthMonth { get; set; }
            public string Examinee_BirthDay { get; set; }
            public string Examinee_TestYear { get; set; }
            public string Examinee_TestMonth { get; set; }
            public string Examinee_TestDay { get; set; }
            /// <summary>
            /// Typed as object, so any value fits; under binary serialization whatever is stored
            /// here must itself be serializable or the whole object fails to serialize.
            /// </summary>
            public object Examinee_Report { get; set; }
            /// <summary>
            /// Groups do not share an index range: in this first set st has only a total, m and sk
            /// run 2 to 6, and bm and za run 1 to 6, so code that builds property names by index
            /// must handle each group separately.
            /// </summary>
            public string Examinee_st_total { get; set; }

            public string Examinee_m2 { get; set; }

            public string Examinee_m3 { get; set; }

            public string Examinee_m4 { get; set; }

            public string Examinee_m5 { get; set; }

            public string Examinee_m6 { get; set; }

            public string Examinee_m_total { get; set; }

            public string Examinee_sk2 { get; set; }

            public string Examinee_sk3 { get; set; }

            public string Examinee_sk4 { get; set; }

            public string Examinee_sk5 { get; set; }

            public string Examinee_sk6 { get; set; }

            public string Examinee_sk_total { get; set; }

            public string Examinee_bm1 { get; set; }

            public string Examinee_bm2 { get; set; }

            public string Examinee_bm3 { get; set; }

            public string Examinee_bm4 { get; set; }

            public string Examinee_bm5 { get; set; }

            public string Examinee_bm6 { get; set; }

            public string Examinee_bm_total { get; set; }

            public string Examinee_za1 { get; set; }

            public string Examinee_za2 { get; set; }

            public string Examinee_za3 { get; set; }

            public string Examinee_za4 { get; set; }

            public string Examinee_za5 { get; set; }

            public string Examinee_za6 { get; set; }

            public string Examinee_za_total { get; set; }

            /// <summary>
            /// One degree string per group plus an overall one; like the totals, they hold only
            /// what callers assign.
            /// </summary>
            public string Examinee_st_degree { get; set; }

            public string Examinee_m_degree { get; set; }

            public string Examinee_sk_degree { get; set; }

            public string Examinee_bm_degree { get; set; }

            public string Examinee_za_degree { get; set; }

            public string Examinee_total_degree { get; set; }

            /// <summary>
            /// The _2 set differs from the first: m has only a total, and bm and za start at 2
            /// rather than 1.
            /// </summary>
            public string Examinee_st2_2 { get; set; }

            public string Examinee_st3_2 { get; set; }

            public string Examinee_st4_2 { get; set; }

            public string Examinee_st5_2 { get; set; }

            public string Examinee_st6_2 { get; set; }

            public string Examinee_st_total_2 { get; set; }

            public string Examinee_sk2_2 { get; set; }

            public string Examinee_sk3_2 { get; set; }

            public string Examinee_sk4_2 { get; set; }

            public string Examinee_sk5_2 { get; set; }

            public string Examinee_sk6_2 { get; set; }

            public string Examinee_sk_total_2 { get; set; }

            public string Examinee_m_total_2 { get; set; }

            public string Examinee_bm2_2 { get; set; }

            public string Examinee_bm3_2 { get; set; }

            public string Examinee_bm4_2 { get; set; }

            public string Examinee_bm5_2 { get; set; }

            public string Examinee_bm6_2 { get; set; }

            public string Examinee_bm_total_2 { get; set; }

            public string Examinee_za2_2 { get; set; }

            public string Examinee_za3_2 { get; set; }

            public string Examinee_za4_2 { get; set; }

            public string Examinee_za5_2 { get; set; }

            public string Examinee_za6_2 { get; set; }

            public string Examinee_za_total_2 { get; set; }

            /// <summary>
            /// Has no index and is a separate property from Examinee_za_total_2; setting one leaves
            /// the other unchanged.
            /// </summary>
            public string Examinee_za_2 { get; set; }

            public string Examinee_st_degree_2 { get; set; }

            public string Examinee_m_degree_2 { get; set; }

            public string Examinee_sk_degree_2 { get; set; }

            public string Examinee_bm_degree_2 { get; set; }

            public string Examinee_za_degree_2 { get; set; }

            /// <summary>
            /// These five numbered properties are distinct from Examinee_total_degree_2 and
            /// Examinee_total_degree3 despite the similar names.
            /// </summary>
            public string Examinee_total_degrees_1 { get; set; }

            public string Examinee_total_degrees_2 { get; set; }

            public string Examinee_total_degrees_3 { get; set; }

            public string Examinee_total_degrees_4 { get; set; }

            public string Examinee_total_degrees_5 { get; set; }

            public string Examinee_total_degree_2 { get; set; }

            /// <summary>
            /// From here values come in five-part blocks (value, percent, rm, from, to); suffix
            /// order is not uniform, e.g. Examinee_total_degree3_percent_2 beside
            /// Examinee_total_degree3_2_from, so binding by name must use each exact spelling.
            /// </summary>
            public string Examinee_total_degree3 { get; set; }

            public string Examinee_total_degree3_percent { get; set; }

            public string Examinee_total_degree3_rm { get; set; }

            public string Examinee_total_degree3_from { get; set; }

            public string Examinee_total_degree3_to { get; set; }

            public string Examinee_total_degree3_2 { get; set; }

            public string Examinee_total_degree3_percent_2 { get; set; }

            public string Examinee_total_degree3_rm_2 { get; set; }

            public string Examinee_total_degree3_2_from { get; set; }

            public string Examinee_total_degree3_2_to { get; set; }

            public string Examinee_total_degrees3 { get; set; }

            public string Examinee_total_degrees3_percent { get; set; }

            public string Examinee_total_degrees3_rm { get; set; }

            public string Examinee_total_degrees3_from { get; set; }

            public string Examinee_total_degrees3_to { get; set; }

            public string Examinee_st_total_3 { get; set; }

            public string Examinee_st_total_3_percent { get; set; }

            public string Examinee_st_total_3_rm { get; set; }

            public string Examinee_st_total_3_from { get; set; }

            public string Examinee_st_total_3_to { get; set; }

            public string Examinee_m_total_3 { get; set; }

            public string Examinee_m_total_3_percent { get; set; }

            public string Examinee_m_total_3_rm { get; set; }

            public string Examinee_m_total_3_from { get; set; }

            public string Examinee_m_total_3_to { get; set; }

            public string Examinee_sk_total_3 { get; set; }

            public string Examinee_sk_total_3_percent { get; set; }

            public string Examinee_sk_total_3_rm { get; set; }

            public string Examinee_sk_total_3_from { get; set; }

            public string Examinee_sk_total_3_to { get; set; }

            /// <summary>
            /// Is an independent property from Examinee_bm_total_3_from below; writing one does not
            /// update the other.
            /// </summary>
            public string bm_total_3_from { get; set; }

            public string Examinee_bm_total_3 { get; set; }

            public string Examinee_bm_total_3_percent { get; set; }

            public string Examinee_bm_total_3_rm { get; set; }

            public string Examinee_bm_total_3_from { get; set; }

            public string Examinee_bm_total_3_to { get; set; }

            public string Examinee_za_total_3 { get; set; }

            public string Examinee_za_total_3_percent { get; set; }

            public string Examinee_za_total_3_rm { get; set; }

            public string Examinee_za_total_3_from { get; set; }

            public string Examinee_za_total_3_to { get; set; }

            /// <summary>
            /// Follows the same five-part block shape as the _3 groups above.
            /// </summary>
            public string Examinee_DA_Total { get; set; }

            public string Examinee_DA_Percent { get; set; }

            public string Examinee_DA_rm { get; set; }

            public string Examinee_DA_from { get; set; }

            public string Examinee_DA_to { get; set; }

            public string Examinee_Path { get; set; }

            /// <summary>
            /// Unlike the string properties, which are null until set, an unassigned DateTime reads
            /// as DateTime.MinValue, so "not set" cannot be tested with null.
            /// </summary>
            public DateTime TestSelectedDate { get; set; }

            public DateTime BirthSelectedDate { get; set; }
        }
    }
}
