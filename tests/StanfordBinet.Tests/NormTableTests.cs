/*
 * Loads named JSON norm tables from the compiled resources and replays a first-match lookup
 * against them, checking that each possible score lands on the row that really lists it. The
 * raw-score theory walks five columns per table at one fixed age, from zero to each column's
 * maximum. The scaled-sum theory walks every sum a given count of scores can make. It also checks
 * that each row's 90 and 95 bands run from low to high.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace StanfordBinet.Tests
{
    /// <summary>
    /// The scoring handlers parse these tables from Properties.Resources and take the first row
    /// whose text contains the score (the composites' tables: whose total equals it); these tests
    /// apply the substring rule to every score a handler can compute, so each finds its own row.
    /// </summary>
    public class NormTableTests
    {
        private static List<JToken> Table(string name)
        {
            // The generated Resources class and its properties are not public, so they are reached
            // by reflection. GetValue(null) works because the properties are static.
            var resources = typeof(BinarySerialization).Assembly.GetType("StanfordBinet.Properties.Resources");
            var text = (string)resources.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return JArray.Parse(text).ToList();
        }

        [Theory]
        [InlineData("A_None", new[] { 36, 30, 30, 34, 34 })]
        [InlineData("A", new[] { 30, 74, 30, 30, 30 })]
        public void EachRawTotalFindsTheRowThatListsIt(string name, int[] maxima)
        {
            var table = Table(name);
            // Only rows whose ageto exceeds 9.4 qualify, so this checks the first age band that
            // covers that age.
            double age = 9.4;
            for (int field = 1; field <= 5; field++)
            {
                string column = "field" + field;
                for (int total = 0; total <= maxima[field - 1]; total++)
                {
                    string text = total.ToString();
                    // Contains is a substring test, so 3 also matches a row listing 13. First()
                    // throws if nothing matches. The assert below then demands 3 as a whole
                    // comma-separated entry.
                    JToken row = table.Where(x => x[column].ToString().Contains(text) && (double)x["ageto"] > age).First();
                    Assert.Contains(text, row[column].ToString().Split(','));
                }
            }
        }

        [Theory]
        [InlineData("B_None", 5)]
        [InlineData("B", 5)]
        [InlineData("C", 10)]
        [InlineData("D1", 2)]
        [InlineData("D2", 2)]
        [InlineData("D3", 2)]
        [InlineData("D4", 2)]
        [InlineData("D5", 2)]
        [InlineData("DA", 2)]
        public void EachSumOfScaledScoresFindsItsOwnRowWithABand(string name, int scores)
        {
            var table = Table(name);
            // The bounds assume each scaled score lies between 1 and 19. For C, with 10 scores,
            // sums run from 10 to 190.
            for (int sum = scores; sum <= 19 * scores; sum++)
            {
                string text = sum.ToString();
                JToken row = table.Where(x => x["total"].ToString().Contains(text)).First();
                // Total columns hold a single number, so the first substring match must equal the
                // sum exactly.
                Assert.Equal(text, row["total"].ToString());
                foreach (string level in new[] { "90", "95" })
                {
                    // A band is written as from,to. A single value gives equal ends and passes.
                    string[] band = row[level].ToObject<string>().Split(',');
                    Assert.True(Convert.ToInt32(band.First()) <= Convert.ToInt32(band.Last()), name + " " + text + " " + level);
                }
            }
        }
    }
}
