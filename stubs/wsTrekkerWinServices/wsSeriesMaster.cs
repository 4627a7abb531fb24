// Replaces the report server's wsSeriesMaster: the forms only create it; series lists come through wsGeneralService.wsGetList("tblSeries_Mas", …).
namespace wsTrekkerWinServices
{
    public partial class wsSeriesMaster
    {
    }
}
