// Stand-in for the Boo.Lang runtime (not the real library): only the unboxing helper MaraGUI calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}
	}
}
