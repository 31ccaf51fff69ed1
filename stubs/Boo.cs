// Stand-in for Boo's runtime (Boo.Lang), which no registry serves: the one member the scripts call.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;
    }
}
