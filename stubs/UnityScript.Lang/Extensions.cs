// Stand-in for UnityScript.Lang.Extensions: the array length helper that UnityScript compiled `.length` into.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }
}
