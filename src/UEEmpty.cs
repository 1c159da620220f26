/*
 * Derives from UEElement and adds no members of its own.
 */
namespace DRABELIA
{
	public class UEEmpty : UEElement
	{
	}
}
