namespace EltaTo.Common.Infrastructure.Common
{
    /// <summary>
    /// A unit of changes that is started and then committed.
    /// </summary>
    public interface ITransaction
    {
        void Start();

        void Commit();
    }
}
