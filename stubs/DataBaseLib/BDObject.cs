// Stand-in for the maker's DataBaseLib library (not available here): object values kept in the
// destination's BDOBJECT table, one value per user file, class and attribute.
using DataBaseLib.DB;

namespace DataBaseLib
{
    public static class BDObject
    {
        public static void SetStringValue(int idFile, string className, string attribute, string value)
        {
            SetValue(idFile, className, attribute, value);
        }

        public static void SetBoolValue(int idFile, string className, string attribute, bool value)
        {
            SetValue(idFile, className, attribute, value);
        }

        /// <summary>Updates the value when one is kept for the file, class and attribute; else inserts it.</summary>
        private static void SetValue(int idFile, string className, string attribute, object value)
        {
            if (Connection.Execute("UPDATE [BDOBJECT] SET [Value]=@p0 WHERE [Id_File]=@p1 AND [Class]=@p2 AND [Attribute]=@p3",
                    value, idFile, className, attribute) == 0)
                Connection.Execute("INSERT INTO [BDOBJECT] ([Value], [Id_File], [Class], [Attribute]) VALUES (@p0, @p1, @p2, @p3)",
                    value, idFile, className, attribute);
        }
    }
}
