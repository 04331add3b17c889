namespace ProcessStatistic.DataService
{
    public interface IDataService
    {
        void Insert(ProcessPara processPara);
    }
}
