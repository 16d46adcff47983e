/*
 * Two image file formats, JPEG and PNG, with implicit values 0 and 1.
 */
namespace RallaRex.Interfaces.Enums
{
	public enum ImageExtensionEnum
	{
		Jpg,
		Png
	}
}
