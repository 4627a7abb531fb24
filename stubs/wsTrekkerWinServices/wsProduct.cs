// Replaces the report server's wsProduct: product links and batches from the server store.
using System.Data;

namespace wsTrekkerWinServices
{
    public partial class wsProduct
    {
        /// <summary>The actual products a virtual product is made of (AFKProdID, Qtyunit, Qty) from tblProdLink.</summary>
        public DataSet wsGetLinkActualProduct(long FKProdID)
        {
            DataTable lvAll = ServerStore.Load("tblProdLink");
            DataTable lvResult = new DataView(lvAll, "FKProdID = " + FKProdID, "AFKProdID", DataViewRowState.CurrentRows)
                .ToTable("tblProdLink", false, "AFKProdID", "Qtyunit", "Qty");
            return ServerStore.AsDataSet(lvResult);
        }

        /// <summary>The distinct batches (Batch) of a product from tblProdBatch; every product's for id 0.</summary>
        public DataSet wsProdBatchNo(long FKProdID)
        {
            DataTable lvAll = ServerStore.Load("tblProdBatch");
            DataTable lvResult = new DataView(lvAll, FKProdID == 0 ? "" : "FKProdID = " + FKProdID, "Batch", DataViewRowState.CurrentRows)
                .ToTable("tblProdBatch", true, "Batch");
            return ServerStore.AsDataSet(lvResult);
        }
    }
}
