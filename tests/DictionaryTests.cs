/*
 * Tests GeneralDictionary lookups over KTSYS_DICTIONARY. The constructor rebuilds the same fixture
 * before every fact: a SEX dictionary table with row 11 (M, in use), row 12 (F, in use, default)
 * and row 13 (U, not in use). Because of this, the rows removed by Deletes never reach the other
 * facts.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class DictionaryTests
    {
        public DictionaryTests()
        {
            Db.Clear("KTSYS_DICTIONARY", "KTSYS_DICTIONARY_TABLE");
            Db.Exec("INSERT INTO KTSYS_DICTIONARY_TABLE (DT_TB_TABLE_CODE) VALUES ('SEX')");
            Db.Exec("INSERT INTO KTSYS_DICTIONARY (DT_ID, DT_TYPE, DT_CODE, DT_NAME, DT_USE, DT_DEFAULT_IS) VALUES (11, 'SEX', 'M', '男', 'Y', 'N')");
            Db.Exec("INSERT INTO KTSYS_DICTIONARY (DT_ID, DT_TYPE, DT_CODE, DT_NAME, DT_USE, DT_DEFAULT_IS) VALUES (12, 'SEX', 'F', '女', 'Y', 'Y')");
            Db.Exec("INSERT INTO KTSYS_DICTIONARY (DT_ID, DT_TYPE, DT_CODE, DT_NAME, DT_USE, DT_DEFAULT_IS) VALUES (13, 'SEX', 'U', '未知', 'N', 'N')");
        }

        [Fact]
        public void Lookups()
        {
            // GetDictValue and IsDictExist take the numeric DT_ID as text; lookups return null or
            // -1 when nothing matches, a type mismatch such as AGE with id 12 also gives null, and
            // U is found although not in use.
            Assert.Equal("女", GeneralDictionary.GetDictValue("12"));
            Assert.Null(GeneralDictionary.GetDictValue("99"));
            Assert.Equal("男", GeneralDictionary.GetDictNameByCode("SEX", "M"));
            Assert.Null(GeneralDictionary.GetDictNameByCode("SEX", "X"));
            Assert.Equal("F", GeneralDictionary.GetDictCode("SEX", "12"));
            Assert.Null(GeneralDictionary.GetDictCode("AGE", "12"));
            Assert.Equal(13, GeneralDictionary.GetDictID("SEX", "U"));
            Assert.Equal(-1, GeneralDictionary.GetDictID("SEX", "X"));
            // The default is the row flagged DT_DEFAULT_IS = 'Y', returned as its code F.
            Assert.Equal("F", GeneralDictionary.GetDictDefaultValue("SEX"));
            Assert.True(GeneralDictionary.IsDictExist("11"));
            Assert.False(GeneralDictionary.IsDictExist("99"));
            Assert.True(GeneralDictionary.IsDictTableExist("SEX"));
        }

        [Fact]
        public void ListByUseFlag()
        {
            // The flag picks used or unused rows: true gives M and F, which are sorted here
            // because row order is not asserted, and false gives only U; the second argument adds
            // a filter over the columns.
            DataTable used = GeneralDictionary.GetDictList("SEX", "", true);
            Assert.Equal(new[] { "M", "F" }, used.Rows.Cast<DataRow>().Select(r => r["DT_CODE"].ToString()).OrderByDescending(c => c));
            Assert.Equal("U", GeneralDictionary.GetDictList("SEX", "", false).Rows[0]["DT_CODE"]);
            Assert.Single(GeneralDictionary.GetDictList("SEX", "DT_CODE = 'M'", true).Rows);
        }

        [Fact]
        public void Deletes()
        {
            // Deleting an id returns true once and false when the row is already gone;
            // DeleteTableDict removes SEX from the table list.
            Assert.True(GeneralDictionary.DeleteDict("11"));
            Assert.False(GeneralDictionary.IsDictExist("11"));
            Assert.False(GeneralDictionary.DeleteDict("11"));
            Assert.True(GeneralDictionary.DeleteTableDict("SEX"));
            Assert.False(GeneralDictionary.IsDictTableExist("SEX"));
        }
    }
}
