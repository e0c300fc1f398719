/*
 * These static helpers are shared across layers. They convert between DataTables and lists of
 * objects, matching columns to properties by name through reflection. They also make a shallow
 * copy of each item in a list, swap ASCII and Bengali digits, hash a password with SHA-256 into
 * hex text, and turn objects into XML strings and back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace LandSurveyCal
{
    public static class AppCustomFunctions
    {
        // Columns to properties by name; each value converted to the property's type, DBNull to the default
        public static List<T> DataTableToList<T>(DataTable dt1) where T : new()
        {
            List<T> list1 = new List<T>();
            PropertyInfo[] props1 = typeof(T).GetProperties();
            foreach (DataRow row1 in dt1.Rows)
            {
                T item1 = new T();
                foreach (PropertyInfo prop1 in props1)
                {
                    // Read-only properties, columns the table lacks and DBNull cells are skipped,
                    // so those properties keep the values the constructor gave them.
                    if (!prop1.CanWrite || !dt1.Columns.Contains(prop1.Name) || row1[prop1.Name] == DBNull.Value)
                        continue;
                    // For an int? property the target type is int. Convert.ChangeType then turns,
                    // for example, a long cell of 5 into 5, and it throws for a value that cannot
                    // be converted.
                    Type type1 = Nullable.GetUnderlyingType(prop1.PropertyType) ?? prop1.PropertyType;
                    object val1 = row1[prop1.Name];
                    prop1.SetValue(item1, type1.IsInstanceOfType(val1) ? val1 : Convert.ChangeType(val1, type1));
                }
                list1.Add(item1);
            }
            return list1;
        }

        public static DataTable ListToDataTable<T>(List<T> list1)
        {
            DataTable dt1 = new DataTable(typeof(T).Name);
            PropertyInfo[] props1 = typeof(T).GetProperties();
            foreach (PropertyInfo prop1 in props1)
                dt1.Columns.Add(prop1.Name, Nullable.GetUnderlyingType(prop1.PropertyType) ?? prop1.PropertyType);
            foreach (T item1 in list1)
            {
                DataRow row1 = dt1.NewRow();
                foreach (PropertyInfo prop1 in props1)
                    row1[prop1.Name] = prop1.GetValue(item1) ?? DBNull.Value;
                dt1.Rows.Add(row1);
            }
            return dt1;
        }

        // A copy whose items can be changed without changing the original list's items
        public static List<T> CopyList<T>(List<T> list1)
        {
            // MemberwiseClone is protected, so it is reached through reflection. The copy is
            // shallow: objects that an item refers to are still shared with the original.
            MethodInfo clone1 = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            List<T> list2 = new List<T>();
            foreach (T item1 in list1)
                list2.Add(item1 == null ? item1 : (T)clone1.Invoke(item1, null));
            return list2;
        }

        public static string UnicodeNumEng2Ban(string str1)
        {
            return ReplaceDigits(str1, '0', '\u09E6');
        }

        public static string UnicodeNumBan2Eng(string str1)
        {
            return ReplaceDigits(str1, '\u09E6', '0');
        }

        private static string ReplaceDigits(string str1, char from1, char to1)
        {
            if (str1 == null) return null;
            char[] chars1 = str1.ToCharArray();
            for (int i = 0; i < chars1.Length; i++)
                if (chars1[i] >= from1 && chars1[i] <= from1 + 9)
                    chars1[i] = (char)(to1 + (chars1[i] - from1));
            return new string(chars1);
        }

        // One-way: the database stores what this returns and sign-in compares it
        public static string EncodePassword(string pass1)
        {
            using (SHA256 sha1 = SHA256.Create())
            {
                byte[] hash1 = sha1.ComputeHash(Encoding.UTF8.GetBytes(pass1));
                // BitConverter writes "AB-CD-..."; removing the dashes leaves 64 uppercase hex
                // characters.
                return BitConverter.ToString(hash1).Replace("-", "");
            }
        }

        public static string XmlSerialize(object obj1)
        {
            using (StringWriter sw1 = new StringWriter())
            {
                new XmlSerializer(obj1.GetType()).Serialize(sw1, obj1);
                return sw1.ToString();
            }
        }

        public static T XmlDeserialize<T>(string xml1)
        {
            using (StringReader sr1 = new StringReader(xml1))
                return (T)new XmlSerializer(typeof(T)).Deserialize(sr1);
        }
    }
}
