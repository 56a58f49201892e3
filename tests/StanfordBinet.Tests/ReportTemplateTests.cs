/*
 * Checks that Report.htm, found in a Resources folder beside the built test assembly, holds the
 * same set of brace placeholders as the Placeholders list, with nothing missing and nothing extra.
 * Both sides are reduced to distinct, sorted sequences before comparing. So how often or in what
 * order a placeholder appears in the template does not matter, only which ones appear. A
 * placeholder that sits in one list and not the other fails the test and shows up in the
 * assertion's difference.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace StanfordBinet.Tests
{
    public class ReportTemplateTests
    {
        // Every placeholder that Write_Report replaces.
        private const string Placeholders =
            "{examiner_name} {examinee_name} {examiner_relative} {examinee_gender} {examinee_class} " +
            "{test_day} {test_month} {test_year} {birth_day} {birth_month} {birth_year} {age_day} {age_month} {age_year} {last_test} " +
            "{Examinee_bm1} {Examinee_bm2} {Examinee_bm3} {Examinee_bm4} {Examinee_bm5} {Examinee_bm6} " +
            "{Examinee_za1} {Examinee_za2} {Examinee_za3} {Examinee_za4} {Examinee_za5} {Examinee_za6} " +
            "{Examinee_m2} {Examinee_m3} {Examinee_m4} {Examinee_m5} {Examinee_m6} " +
            "{Examinee_sk2} {Examinee_sk3} {Examinee_sk4} {Examinee_sk5} {Examinee_sk6} " +
            "{Examinee_st_total} {Examinee_m_total} {Examinee_sk_total} {Examinee_bm_total} {Examinee_za_total} " +
            "{Examinee_st_degree} {Examinee_m_degree} {Examinee_sk_degree} {Examinee_bm_degree} {Examinee_za_degree} {Examinee_total_degree} " +
            "{Examinee_st2_2} {Examinee_st3_2} {Examinee_st4_2} {Examinee_st5_2} {Examinee_st6_2} " +
            "{Examinee_sk2_2} {Examinee_sk3_2} {Examinee_sk4_2} {Examinee_sk5_2} {Examinee_sk6_2} " +
            "{Examinee_bm2_2} {Examinee_bm3_2} {Examinee_bm4_2} {Examinee_bm5_2} {Examinee_bm6_2} " +
            "{Examinee_za2_2} {Examinee_za3_2} {Examinee_za4_2} {Examinee_za5_2} {Examinee_za6_2} " +
            "{Examinee_m_total_2} {Examinee_st_total_2} {Examinee_sk_total_2} {Examinee_bm_total_2} {Examinee_za_total_2} " +
            "{Examinee_m_degree_2} {Examinee_st_degree_2} {Examinee_sk_degree_2} {Examinee_bm_degree_2} {Examinee_za_degree_2} {Examinee_total_degree_2} " +
            "{Examinee_total_degrees_1} {Examinee_total_degrees_2} {Examinee_total_degrees_3} {Examinee_total_degrees_4} {Examinee_total_degrees_5} " +
            "{Examinee_total_degrees3_percent} {Examinee_total_degree3_percent} {Examinee_total_degree3_percent_2} " +
            "{Examinee_st_total_3_percent} {Examinee_m_total_3_percent} {Examinee_sk_total_3_percent} {Examinee_bm_total_3_percent} {Examinee_za_total_3_percent} " +
            "{Examinee_total_degrees3_rm} {Examinee_total_degree3_rm} {Examinee_total_degree3_rm_2} " +
            "{Examinee_st_total_3_rm} {Examinee_m_total_3_rm} {Examinee_sk_total_3_rm} {Examinee_bm_total_3_rm} {Examinee_za_total_3_rm} " +
            "{Examinee_total_degrees3_from} {Examinee_total_degrees3_to} {Examinee_total_degree3_from} {Examinee_total_degree3_to} " +
            "{Examinee_total_degree3_2_from} {Examinee_total_degree3_2_to} {Examinee_st_total_3_from} {Examinee_st_total_3_to} " +
            "{Examinee_m_total_3_from} {Examinee_m_total_3_to} {Examinee_sk_total_3_from} {Examinee_sk_total_3_to} " +
            "{Examinee_bm_total_3_from} {Examinee_bm_total_3_to} {Examinee_za_total_3_from} {Examinee_za_total_3_to} " +
            "{rm1} {rm2} {rm3} {rm4} {rm5} {rm6} {rm7} {rm8} {trust}";

        [Fact]
        public void TemplateBesideTheProgramHoldsExactlyThePlaceholdersWriteReportFills()
        {
            // CodeBase is a file URI. LocalPath turns it into a file-system path whose directory
            // is the build output.
            string program = Path.GetDirectoryName(new Uri(typeof(BinarySerialization).Assembly.CodeBase).LocalPath);
            // ReadAllText throws if the template was not copied into the output, which fails the
            // test.
            string template = File.ReadAllText(Path.Combine(program, "Resources", "Report.htm"));

            // The pattern runs from an opening brace to the next closing brace. So any other
            // braced text in the template, such as an inline style rule, would also be counted and
            // break the equality.
            var inTemplate = Regex.Matches(template, "{[^}]*}").Cast<Match>().Select(m => m.Value).Distinct().OrderBy(s => s);
            // The constant joins its names with single spaces. A doubled space would add an empty
            // entry that no template match could equal.
            var filled = Placeholders.Split(' ').Distinct().OrderBy(s => s);
            // Sequence equality compares element by element, which is why both sides are sorted
            // first.
            Assert.Equal(filled, inTemplate);
        }
    }
}
