/*
 * Category identifiers with explicit, non-contiguous numbers, so members can be reordered or
 * inserted without changing any value.
 */
namespace Dorvodor.Hds.Plugin.Ddec.Entities
{
	public enum CategoryId
	{
		EcmActiveOutputFunction=112,
		EcmInputFunctionDdec34=115,
		DigitalInputFunction=132,
		DigitalInputState=133,
		DigitalOutputPins=135,
		DigitalOutputState=136,
		DigitalOutputFunctionStateDdec34=186,
		InputFunctionStateDdec34=187,
	}
}
