using System;
using System.IO;
using Xunit;

namespace StanfordBinet.Tests
{
    /// <summary>
    /// Save_Data writes each record and the next ID with BinarySerialization; the constructor,
    /// New_Test, Refresh_DataGrid and View_Test read them back. MainWindow.Examinee itself does not
    /// load under Mono (its enclosing MainWindow derives from WPF's Window), so the record here is
    /// a [Serializable] class of the same kind: string properties and the two DateTime values.
    /// </summary>
    public class RecordTests : IDisposable
    {
        [Serializable]
        public class Record
        {
            public string Examinee_ID { get; set; }
            public string Examinee_Name { get; set; }
            public string Examinee_st_total { get; set; }
            public DateTime BirthSelectedDate { get; set; }
            public DateTime TestSelectedDate { get; set; }
        }

        private readonly string folder = Path.Combine(Path.GetTempPath(), "StanfordBinet Data " + Guid.NewGuid());

        public RecordTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SavedRecordAndNextIdReadBackAsWritten()
        {
            string recordPath = Path.Combine(folder, "7.bin");
            string idPath = Path.Combine(folder, "ID.bin");
            BinarySerialization.WriteToBinaryFile<Record>(recordPath, new Record { Examinee_ID = "7", Examinee_Name = "سارة أحمد محمود", Examinee_st_total = "26" });
            BinarySerialization.WriteToBinaryFile<int>(idPath, 1);

            // Saving the same record again overwrites it, as does the next ID.
            BinarySerialization.WriteToBinaryFile<Record>(recordPath, new Record
            {
                Examinee_ID = "7",
                Examinee_Name = "سارة",
                BirthSelectedDate = new DateTime(2016, 8, 2),
                TestSelectedDate = new DateTime(2025, 12, 13)
            });
            BinarySerialization.WriteToBinaryFile<int>(idPath, 8);

            var read = BinarySerialization.ReadFromBinaryFile<Record>(recordPath);
            Assert.Equal("7", read.Examinee_ID);
            Assert.Equal("سارة", read.Examinee_Name);
            Assert.Null(read.Examinee_st_total);
            Assert.Equal(new DateTime(2016, 8, 2), read.BirthSelectedDate);
            Assert.Equal(new DateTime(2025, 12, 13), read.TestSelectedDate);
            Assert.Equal(8, BinarySerialization.ReadFromBinaryFile<int>(idPath));
        }

        [Fact]
        public void ReadingAMissingFileThrowsSoTheCountStartsAtOne()
        {
            Assert.ThrowsAny<IOException>(() => BinarySerialization.ReadFromBinaryFile<int>(Path.Combine(folder, "ID.bin")));
        }
    }
}
