// Stands in for the Prime31 plug-in utilities: logObject writes the object to the log.
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(obj); }
	}
}
