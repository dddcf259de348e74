// Stand-in for the Boo runtime (no Boo package is served): the one helper the converted scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Joins the two as text.</summary>
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
