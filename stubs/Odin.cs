// Stand-in for Odin Serializer (Sirenix.Serialization): the attribute that marks a field for Odin's serializer.
namespace Sirenix.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class OdinSerializeAttribute : System.Attribute
    {
    }
}
