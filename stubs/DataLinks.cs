// Stand-in for the COM type libraries ADODB (Microsoft ActiveX Data Objects) and MSDASC
// (Microsoft OLE DB Service Component, the Data Link Properties dialog), which cannot be had
// here. Only the members the expert editor's data-link picker calls are declared. No data-link
// dialog exists on this machine: PromptNew answers null, as the real one does when the user
// cancels, so the picker inserts nothing.
namespace MSDASC
{
    public interface IDataSourceLocator
    {
        object PromptNew();
    }

    public interface DataLinks : IDataSourceLocator
    {
    }

    public class DataLinksClass : DataLinks
    {
        public object PromptNew()
        {
            return null;
        }
    }
}

namespace ADODB
{
    public interface _Connection
    {
        string ConnectionString { get; set; }
        int State { get; }
        void Close();
    }
}
