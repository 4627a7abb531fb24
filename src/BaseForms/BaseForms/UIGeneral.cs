using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;

namespace BaseForms
{
    /// <summary>General helpers of the report forms: upload, images of image-id columns, filter XML.</summary>
    public static class UIGeneral
    {
        private static readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();

        /// <summary>
        /// Uploads a report file: copies <paramref name="path"/> as <paramref name="fileName"/> into the upload
        /// folder (appSettings "UploadFolder", relative to the executable, default "Upload" beside it), which
        /// stands for the web server's folder.
        /// </summary>
        public static void UploadOnWeb(string fileName, string path)
        {
            string lvSource = LocalPath(path);
            if (!File.Exists(lvSource))
            {
                throw new FileNotFoundException("The file to upload does not exist.", path);
            }
            string lvFolder = ConfigurationManager.AppSettings["UploadFolder"];
            if (string.IsNullOrEmpty(lvFolder))
            {
                lvFolder = "Upload";
            }
            lvFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lvFolder);
            Directory.CreateDirectory(lvFolder);
            string lvName = string.IsNullOrEmpty(fileName) ? Path.GetFileName(lvSource) : Path.GetFileName(LocalPath(fileName));
            File.Copy(lvSource, Path.Combine(lvFolder, lvName), true);
        }

        /// <summary>The image of an ImageID cell: Images\&lt;id&gt;.png (or .jpg) of the server store or of the executable's folder, else null.</summary>
        /// <param name="thumbnail">Scaled to the global image size (gblintImageSize) when set.</param>
        public static Image LoadImage(long imageId, bool thumbnail)
        {
            return FindImage(imageId.ToString(), thumbnail);
        }

        /// <summary>The image of a CUImageID (customer image) cell: Images\CU&lt;id&gt;.png, scaled like a thumbnail.</summary>
        public static Image LoadCUImage(long imageId)
        {
            return FindImage("CU" + imageId, true);
        }

        private static Image FindImage(string name, bool thumbnail)
        {
            if (name == "0" || name == "CU0")
            {
                return null;
            }
            string lvKey = name + (thumbnail ? "|t" : "");
            lock (Images)
            {
                Image lvImage;
                if (Images.TryGetValue(lvKey, out lvImage))
                {
                    return lvImage;
                }
                string lvStore = Environment.GetEnvironmentVariable("TREKKER_SERVER_STORE");
                if (string.IsNullOrEmpty(lvStore))
                {
                    lvStore = ConfigurationManager.AppSettings["ServerStore"];
                }
                if (string.IsNullOrEmpty(lvStore))
                {
                    lvStore = "ServerStore";
                }
                string lvBase = AppDomain.CurrentDomain.BaseDirectory;
                foreach (string lvFolder in new[] { Path.Combine(Path.Combine(lvBase, lvStore), "Images"), Path.Combine(lvBase, "Images") })
                {
                    foreach (string lvExt in new[] { ".png", ".jpg", ".bmp" })
                    {
                        string lvFile = Path.Combine(lvFolder, name + lvExt);
                        if (File.Exists(lvFile))
                        {
                            // Read through a copy so that the file is not kept locked.
                            using (Image lvFromFile = Image.FromStream(new MemoryStream(File.ReadAllBytes(lvFile))))
                            {
                                int lvSize = SystemClass.General.gblintImageSize;
                                if (thumbnail && lvSize > 0)
                                {
                                    double lvScale = Math.Min((double)lvSize / lvFromFile.Width, (double)lvSize / lvFromFile.Height);
                                    lvImage = new Bitmap(lvFromFile, Math.Max(1, (int)(lvFromFile.Width * lvScale)), Math.Max(1, (int)(lvFromFile.Height * lvScale)));
                                }
                                else
                                {
                                    lvImage = new Bitmap(lvFromFile);
                                }
                            }
                            Images[lvKey] = lvImage;
                            return lvImage;
                        }
                    }
                }
                Images[lvKey] = null;
                return null;
            }
        }

        /// <summary>
        /// The ids of a list as the server reads them, the XML of a DataSet with one PKID column
        /// ("&lt;NewDataSet&gt;&lt;Table1&gt;&lt;PKID&gt;3&lt;/PKID&gt;&lt;/Table1&gt;…"). Only ticked rows count when the
        /// table has a CheckIt column. Null when there is no id.
        /// </summary>
        /// <param name="dataType">"Int" for numeric ids, else text ("string").</param>
        /// <param name="column">The id column of the list (PKProdID, Batch …).</param>
        public static string GetXMLFromFilter(DataSet ds, string dataType, string column)
        {
            DataTable lvTable = null;
            return GetXMLFromFilter(ds, dataType, column, ref lvTable);
        }

        /// <param name="dtFilter">Receives the PKID table.</param>
        public static string GetXMLFromFilter(DataSet ds, string dataType, string column, ref DataTable dtFilter)
        {
            DataSet lvXml = new DataSet();
            DataTable lvIds = lvXml.Tables.Add("Table1");
            bool lvNumeric = string.Equals(dataType, "Int", StringComparison.OrdinalIgnoreCase) || string.Equals(dataType, "long", StringComparison.OrdinalIgnoreCase);
            lvIds.Columns.Add("PKID", lvNumeric ? typeof(long) : typeof(string));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Columns.Contains(column))
            {
                DataTable lvList = ds.Tables[0];
                bool lvTicks = lvList.Columns.Contains(CheckListGrid.CheckColumn);
                foreach (DataRow lvRow in lvList.Rows)
                {
                    if (lvRow.RowState == DataRowState.Deleted || lvRow[column] == DBNull.Value
                        || (lvTicks && !GeneralClass.BrironexConvert.ToBoolean(lvRow[CheckListGrid.CheckColumn])))
                    {
                        continue;
                    }
                    lvIds.Rows.Add(lvNumeric ? (object)GeneralClass.BrironexConvert.ToInt64(lvRow[column]) : Convert.ToString(lvRow[column]));
                }
            }
            dtFilter = lvIds;
            return lvIds.Rows.Count > 0 ? lvXml.GetXml() : null;
        }

        /// <summary>A path written with Windows separators, as the forms build them, on this machine.</summary>
        internal static string LocalPath(string path)
        {
            if (string.IsNullOrEmpty(path) || File.Exists(path) || Path.DirectorySeparatorChar == '\\')
            {
                return path;
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
