namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// How to represent the image.
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// Express the image in the standard format.
		/// </summary>
		Jpg,

		/// <summary>
		/// Express the image as an SVG.
		/// </summary>
		Svg
	}
}
