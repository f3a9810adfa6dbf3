/*
 * Contract for factories that build a T from one argument, here a file path for readers and
 * repositories.
 */
namespace EltaTo.Repository.Data.Factory.Interfaces
{
    public interface IFactory<out T, in TArg>
    {
        T Construct(TArg arg);
    }
}
