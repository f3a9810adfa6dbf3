/*
 * Access modes a repository can be given through SetAccessMode.
 */
namespace EltaTo.Repository.Repositories
{
    public enum AccessType
    {
        ReadWrite,
        User
    }
}
