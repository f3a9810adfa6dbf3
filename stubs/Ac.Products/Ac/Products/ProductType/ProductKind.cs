// Stand-in for the maker's platform library Ac.Products (Ac.Products.ProductType): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Products.ProductType
{
    public enum ProductKind
    {
    }
}
