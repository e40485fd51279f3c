/*
 * Checks Converts in three areas: typed reads from objects and DataRow columns with a fallback
 * value, mapping of text to database parameter values with DBNull for empty input, and XML round
 * trips of DataTable and DataSet both in memory and through a file. The Sample helper builds a
 * two-row ITEM table inside a DataSet named DS, which the XML facts reuse.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class ConvertsTests
    {
        [Fact]
        public void ObjectAndDataRowConversions()
        {
            DataTable table = new DataTable();
            table.Columns.Add("V", typeof(object));
            DataRow row = table.Rows.Add("42");
            // The column is typed object and holds the string "42", so each typed read must parse
            // text rather than cast.
            Assert.Equal(42, Converts.ConverToInt(row, "V", 0));
            Assert.Equal((short)42, Converts.ConverToShort(row, "V", 0));
            Assert.Equal(42L, Converts.ConverToLong(row, "V", 0));
            Assert.Equal(42m, Converts.ConverToDecimal(row, "V", 0));
            Assert.Equal(42d, Converts.ConverToDouble(row, "V", 0));
            Assert.Equal("42", Converts.ConverToString(row, "V", ""));
            // Text that is not a whole number and DBNull both yield the given fallback instead of
            // throwing, so "1.5" is not rounded.
            Assert.Equal(7, Converts.ConverToInt("1.5", 7));
            Assert.Equal(7, Converts.ConverToInt(DBNull.Value, 7));
            // 70000 exceeds the short maximum of 32767, so the fallback 7 comes back rather than a
            // wrapped value.
            Assert.Equal((short)7, Converts.ConverToShort("70000", 7));
            Assert.Equal(2.5m, Converts.ConverToDecimal("2.5", 0));
            Assert.Equal("d", Converts.ConverToString(null, "d"));
            Assert.Equal(new DateTime(2012, 8, 31), Converts.ConverToDateTime("2012-08-31", DateTime.MinValue));
            Assert.Equal(DateTime.MinValue, Converts.ConverToDateTime("bad", DateTime.MinValue));
        }

        [Fact]
        public void SetDbValues()
        {
            // Empty string, null and DBNull all map to DBNull.Value, so the column is written as
            // NULL.
            Assert.Equal(DBNull.Value, Converts.SetDbInt(""));
            Assert.Equal(DBNull.Value, Converts.SetDbString(null));
            Assert.Equal(DBNull.Value, Converts.SetDbDateTime(DBNull.Value));
            // 40000 fits an int while 5000000000 needs a long, showing that each setter parses to
            // its own type.
            Assert.Equal(40000, Converts.SetDbInt("40000"));
            Assert.Equal(5000000000L, Converts.SetDbLong("5000000000"));
            Assert.Equal(1.5m, Converts.SetDbDecimal("1.5"));
            Assert.Equal(new DateTime(2012, 8, 31), Converts.SetDbDateTime("2012-08-31"));
            Assert.Equal("x", Converts.SetDbString("x"));
        }

        private static DataSet Sample()
        {
            DataSet ds = new DataSet("DS");
            DataTable table = ds.Tables.Add("ITEM");
            table.Columns.Add("CODE");
            table.Columns.Add("NAME");
            table.Rows.Add("01", "甲");
            table.Rows.Add("02", "乙");
            return ds;
        }

        [Fact]
        public void DataTableAndDataSetToXmlAndBack()
        {
            DataSet ds = Sample();
            // With -1 as the second argument, the XML still parses back to both ITEM rows in
            // order.
            DataTable table = Converts.XmlToDatatTable(Converts.DataTableToXml(ds, -1));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("乙", table.Rows[1]["NAME"]);

            // The DataSet round trip keeps the table name and values; empty XML gives null rather
            // than an empty DataSet.
            DataSet back = Converts.XmlToDataSet(Converts.DataSetToXML(ds));
            Assert.Equal("ITEM", back.Tables[0].TableName);
            Assert.Equal("01", back.Tables[0].Rows[0]["CODE"]);
            Assert.Null(Converts.XmlToDataSet(""));
        }

        [Fact]
        public void DataTableToXmlFileAndBack()
        {
            // A unique folder under the temp path keeps runs apart, and the finally block removes
            // it with its contents even when an assert fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            try
            {
                Assert.True(Converts.DataTableToXmlFile(Sample(), path, "item.xml"));
                Assert.True(File.Exists(Path.Combine(path, "item.xml")));
                DataTable table = Converts.XmlFileToDataTable(path, "item.xml");
                Assert.Equal("甲", table.Rows[0]["NAME"]);
                // An empty file name makes the write report false instead of throwing; this
                // overload takes the DataTable rather than the DataSet.
                Assert.False(Converts.DataTableToXmlFile(Sample().Tables[0], path, ""));
            }
            finally
            {
                Directory.Delete(path, true);
            }
        }
    }
}
