/*
 * Both constructors run Initialize first, so every property holds a value before any
 * caller-supplied values replace the defaults.
 */
namespace Dorvodor.Hds.Plugin.Base.Entities
{
	public class NumericValueSelection
	{
		public NumericValueSelection() 
		{
			Initialize();
		}

		public NumericValueSelection(int minimum, int maximum, int defaultValue, int step, string label, string units) 
		{
			// All six defaults are overwritten below, so a null label or units passed in stays
			// null.
			Initialize();
			Minimum = minimum;
			Maximum = maximum;
			Step = step;
			Default = defaultValue;
			Label = label;
			Units = units;
		}

		public int Minimum { get; set; }
		public int Maximum { get; set; }
		public int Step { get; set; }
		public int Default { get; set; }
		public string Units { get; set; }
		public string Label { get; set; }

		/// <summary>
		/// Gives Units and Label empty strings rather than null when the parameterless constructor
		/// is used.
		/// </summary>
		private void Initialize()
		{
			Minimum = 0;
			Maximum = 100;
			Step = 1;
			Default = 0;
			Units = string.Empty;
			Label = string.Empty;
		}
	}
}
