// Stand-in adapter for the old Excel reader names that the editor tool calls: it hands on to the
// ExcelDataReader package, which does the reading.
using System;
using System.IO;
using System.Text;

namespace Excel
{
    public interface IExcelDataReader
    {
        bool Read();
        bool IsDBNull(int i);
        short GetInt16(int i);
        string GetString(int i);
        bool NextResult();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return new Reader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }

        class Reader : IExcelDataReader
        {
            readonly ExcelDataReader.IExcelDataReader reader;

            public Reader(ExcelDataReader.IExcelDataReader reader)
            {
                this.reader = reader;
            }

            public bool Read() { return reader.Read(); }
            public bool IsDBNull(int i) { return reader.IsDBNull(i); }
            public string GetString(int i) { return reader.GetString(i); }
            public bool NextResult() { return reader.NextResult(); }

            /// <summary>Numeric cells come back as double, so the value is converted.</summary>
            public short GetInt16(int i) { return Convert.ToInt16(reader.GetValue(i)); }
        }
    }
}
