/*
 * Shared library constants: a version string, a marker for undefined values and a position 99999
 * units out on every axis.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class BasicDefines 
	{
		public static string LIBRARY_VERSION = "1.1.2.5";
		
		public static string NOT_DEFINED = "NOT_DEFINED";
		
		public static Vector3 TOO_FAR_POSITION = 99999.0f * Vector3.one;
	}
}
