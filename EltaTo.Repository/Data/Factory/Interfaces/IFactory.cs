/*
 * Contract for factories that build a T with no input; XmlFileRepository uses one to supply its
 * fallback item.
 */
namespace EltaTo.Repository.Data.Factory.Interfaces
{
    public interface IFactory<out T>
    {
        T Construct();
    }
}
