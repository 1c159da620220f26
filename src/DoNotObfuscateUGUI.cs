/*
 * Marker that asks an obfuscator to keep a type's names; it does nothing at run time.
 */
using System;

namespace DRABELIA
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public class DoNotObfuscateUGUI : Attribute
	{
	}
}
