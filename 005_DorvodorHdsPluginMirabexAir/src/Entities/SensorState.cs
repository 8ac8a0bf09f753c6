/*
 * Indicator colours for a wheel's sensor label. SensorModel picks Yellow, Blue or White from the
 * port, and Red for an unknown port.
 */
namespace Dorvodor.Hds.Plugin.MirabexAir.Entities
{
  public enum SensorState
  {
    /// <summary>
    /// No indicator color
    /// </summary>
    Normal = 0,
    
    /// <summary>
    /// Yellow indicator color
    /// </summary>
    Yellow = 1,

    /// <summary>
    /// Blue indicator color
    /// </summary>
    Blue = 2,

    /// <summary>
    /// Red indicator color
    /// </summary>
    Red = 3,

    /// <summary>
    /// White indicator color
    /// </summary>
    White = 4,
  }
}
