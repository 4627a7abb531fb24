// Replaces the report server's wsTextEditor: document templates (tblTextTemplate) in the server store.
using System;
using System.Data;

namespace wsTrekkerWinServices
{
    public partial class wsTextEditor
    {
        private const string TemplateTable = "tblTextTemplate";

        /// <summary>The last template read by wsGetText (FileName, DocumentType, FKFormID, DocContent); the same DataSet stays filled in place.</summary>
        public DataSet dsText { get; } = new DataSet();

        public wsTextEditor()
        {
            dsText.Tables.Add(NewTemplateTable().Clone());
        }

        private static DataTable NewTemplateTable()
        {
            DataTable lvTable = new DataTable(TemplateTable);
            lvTable.Columns.Add("FileName", typeof(string));
            lvTable.Columns.Add("DocumentType", typeof(string));
            lvTable.Columns.Add("FKFormID", typeof(long));
            lvTable.Columns.Add("DocContent", typeof(string));
            return lvTable;
        }

        private static string Filter(string fileName, char documentType)
        {
            return "FileName = " + ServerStore.Quote(fileName) + " AND DocumentType = " + ServerStore.Quote(documentType);
        }

        /// <summary>Fills dsText with the template of that name and document type (no row when there is none).</summary>
        public void wsGetText(string fileName, char documentType)
        {
            DataTable lvAll = ServerStore.Load(TemplateTable, NewTemplateTable);
            dsText.Tables[0].Clear();
            foreach (DataRow lvRow in lvAll.Select(Filter(fileName, documentType)))
            {
                dsText.Tables[0].Rows.Add(lvRow["FileName"], lvRow["DocumentType"], lvRow["FKFormID"], lvRow["DocContent"]);
            }
        }

        /// <summary>The templates of a document type (FileName, DocumentType, FKFormID), for the open dialog's list.</summary>
        public DataSet wsGetTemplateList(char documentType)
        {
            DataTable lvAll = ServerStore.Load(TemplateTable, NewTemplateTable);
            DataTable lvResult = new DataView(lvAll, "DocumentType = " + ServerStore.Quote(documentType), "FileName", DataViewRowState.CurrentRows)
                .ToTable(TemplateTable, false, "FileName", "DocumentType", "FKFormID");
            return ServerStore.AsDataSet(lvResult);
        }

        /// <summary>Saves a template (new, or replacing the one of the same name and type).</summary>
        public void wsSaveText(string fileName, char documentType, string docContent, long FKFormID)
        {
            lock (ServerStore.Sync)
            {
                DataTable lvAll = ServerStore.Load(TemplateTable, NewTemplateTable);
                foreach (DataRow lvOld in lvAll.Select(Filter(fileName, documentType)))
                {
                    lvOld.Delete();
                }
                lvAll.AcceptChanges();
                lvAll.Rows.Add(fileName, documentType.ToString(), FKFormID, docContent);
                ServerStore.Save(lvAll);
            }
        }
    }
}
