// Stand-in for Boo.Lang.Runtime.RuntimeServices: the string concatenation and equality that UnityScript compiled into calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
