// Stand-in for Boo.Lang's runtime, which NuGet does not serve: the one call that the scripts make.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
    }
}
